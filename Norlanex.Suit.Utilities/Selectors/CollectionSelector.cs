/*
 * Shares one lazily created selector, whose SingleOrDefault runs a caller-supplied delegate with
 * the given arguments and casts the result to T.
 */
using System;

namespace Norlanex.Suit.Utilities.Selectors
{
    public class CollectionSelector : ICollectionSelector
    {
        private static CollectionSelector systemSelector;

        public static CollectionSelector SystemSelector
        {
            get
            {
                if (systemSelector == null)
                {
                    systemSelector = new CollectionSelector();
                }
                return systemSelector;
            }
        }

        public T SingleOrDefault<T>(Delegate conditionFunc, params object[] args)
        {
            // DynamicInvoke binds the arguments only at run time, so a wrong count or type fails
            // when called, not when compiled.
            return (T)conditionFunc.DynamicInvoke(args);
        }
    }
}
