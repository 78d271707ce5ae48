using System;
namespace Norlanex.Suit.Utilities.Selectors;

/// <summary>
/// Selects at most one item; match rule comes from caller's delegate.
/// </summary>
public interface ICollectionSelector
{
    /// <summary>
    /// args are forwarded to conditionFunc; may be null or empty.
    /// </summary>
    T SingleOrDefault<T>(Delegate conditionFunc, params object[] args);
}
