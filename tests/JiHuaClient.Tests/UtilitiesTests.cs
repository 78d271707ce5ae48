/*
 * Tests that StringValidate.IsNullOrWhiteSpace counts null and whitespace-only strings as blank,
 * and that CollectionSelector.SystemSelector hands its arguments to the condition delegate.
 */
using System;
using Norlanex.Suit.Utilities;
using Norlanex.Suit.Utilities.Selectors;
using Xunit;

namespace JiHuaClient.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void StringValidateTreatsWhiteSpaceAsBlank()
        {
            Assert.True(StringValidate.IsNullOrWhiteSpace(null));
            Assert.True(StringValidate.IsNullOrWhiteSpace(" \t\r\n"));
            // Padding around a visible character does not make a string blank.
            Assert.False(StringValidate.IsNullOrWhiteSpace(" a "));
        }

        [Fact]
        public void CollectionSelectorInvokesTheConditionWithItsArguments()
        {
            Func<int[], int, int> firstAbove = (items, min) => Array.Find(items, i => i > min);
            // Items 1, 5, 9 with min 4 make the delegate return 5, which SingleOrDefault must pass
            // back.
            var picked = CollectionSelector.SystemSelector.SingleOrDefault<int>(firstAbove, new[] { 1, 5, 9 }, 4);
            Assert.Equal(5, picked);
            // Repeated reads must yield one shared instance.
            Assert.Same(CollectionSelector.SystemSelector, CollectionSelector.SystemSelector);
        }
    }
}
