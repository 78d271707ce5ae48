/*
 * Extends the base user type with five extra values: a check flag, a display name, and the
 * PlanHallIds, PlanHallNames and UserRefIds strings. Each value sits in a private field and is
 * read or written through a public property with no validation, conversion or side effect. Every
 * accessor is marked NoInlining, so the JIT keeps each one as a separate call instead of folding
 * it into its callers.
 */
namespace NorlaNex.Suit.IM.CpCommon
{
    public class Member : Norlanex.Lottery.Module.User
    {
        /// <summary>
        /// Starts as false, because a bool field defaults to false, and stays false until IsCheck
        /// is set.
        /// </summary>
        private bool isCheck;

        /// <summary>
        /// Starts as null until DisplayName is assigned, and the getter never falls back to any
        /// name held by the base type.
        /// </summary>
        private string displayName;

        /// <summary>
        /// Held as one string; nothing in this class splits, joins or checks it against
        /// PlanHallNames.
        /// </summary>
        private string planHallIds;

        private string planHallNames;

        /// <summary>
        /// Starts as null, like the other string fields, until UserRefIds is set.
        /// </summary>
        private string userRefIds;

        public bool IsCheck
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return isCheck;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                isCheck = value;
            }
        }

        public string DisplayName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return displayName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                displayName = value;
            }
        }

        public string PlanHallIds
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return planHallIds;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                planHallIds = value;
            }
        }

        public string PlanHallNames
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return planHallNames;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                planHallNames = value;
            }
        }

        public string UserRefIds
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return userRefIds;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                userRefIds = value;
            }
        }
    }
}
