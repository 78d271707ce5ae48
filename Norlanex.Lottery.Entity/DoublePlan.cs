/*
 * Holds the settings of one plan as a mutable set of properties, each a plain get/set over its own
 * backing field with no checks, so any value is kept as given, including null strings, negative
 * counts or zero amounts. The constructor seeds six properties with defaults and leaves the rest
 * at language defaults: 0 for numbers, null for strings and DateTime.MinValue for CreateTime.
 * Callers are expected to fill the remaining properties after construction.
 */
using System;
namespace Norlanex.Lottery.Entity
{
    public   class DoublePlan
    {
        private int _planId;
        private string _planName, _productCode, _lotteryCode, _playType, _position;
        private double _peiLv;
        /// <summary>
        /// Stored as an int code; a plan whose cycle is never set keeps 0, which
        /// DoublePlanCycle.GetPlanCycleStr sends to its default branch and reports as Cycle3.
        /// </summary>
        private int _planCycle;
        private string _fixedNumbers;
        private int _noteCount;
        private double _oneNoteMoney;
        /// <summary>
        /// Unlike its sibling fields this one has no leading underscore, but it is read and written
        /// only through IsShowOnMainPage.
        /// </summary>
        private string isShowOnMainPage;
        private int _createUserID;
        private DateTime _createTime;
        private int _openStrategy;
        private int _openAfterFailCount;
        /// <summary>
        /// These yes/no style flags are strings rather than bools; the constructor sets both to
        /// "0", and nothing here limits them to any particular set of values.
        /// </summary>
        private string _isPauseAfterFail;
        private string _isPauseNotInCycle;

        public int PlanID
        {
            get { return _planId; }
            set { _planId = value; }
        }
        public string PlanName
        {
            get { return _planName; }
            set { _planName = value; }
        }
        public string ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }
        public string LotteryCode
        {
            get { return _lotteryCode; }
            set { _lotteryCode = value; }
        }
        public string PlayType
        {
            get { return _playType; }
            set { _playType = value; }
        }
        public string Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public double PeiLv
        {
            get { return _peiLv; }
            set { _peiLv = value; }
        }

        public int PlanCycle
        {
            get { return _planCycle; }
            set { _planCycle = value; }
        }
        public string FixedNumbers
        {
            get { return _fixedNumbers; }
            set { _fixedNumbers = value; }
        }
        public int NoteCount
        {
            get { return _noteCount; }
            set { _noteCount = value; }
        }
        public double OneNoteMoney
        {
            get { return _oneNoteMoney; }
            set { _oneNoteMoney = value; }
        }
        public string IsShowOnMainPage
        {
            get { return isShowOnMainPage; }
            set { isShowOnMainPage = value; }
        }
        public int CreateUserID
        {
            get { return _createUserID; }
            set { _createUserID = value; }
        }
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        public int OpenStrategy
        {
            get { return _openStrategy; }
            set { _openStrategy = value; }
        }

        public int OpenAfterFailCount
        {
            get { return _openAfterFailCount; }
            set { _openAfterFailCount = value; }
        }

        public string IsPauseAfterFail
        {
            get { return this._isPauseAfterFail; }
            set { this._isPauseAfterFail = value; }
        }

        public string IsPauseNotInCycle
        {
            get { return this._isPauseNotInCycle; }
            set { this._isPauseNotInCycle = value; }
        }

        /// <summary>
        /// Every new plan starts with NoteCount 1, OneNoteMoney 2, OpenAfterFailCount 3,
        /// OpenStrategy 1 and both pause flags "0", while PlanID, PeiLv, PlanCycle and CreateUserID
        /// stay 0 until set.
        /// </summary>
        public DoublePlan()
        {
            NoteCount = 1;
            OneNoteMoney = 2;
            OpenAfterFailCount = 3;
            OpenStrategy = 1;
            IsPauseAfterFail = "0";
            IsPauseNotInCycle = "0";
        }
    }
}
