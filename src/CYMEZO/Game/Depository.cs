/*
 * Groups the deposits of one settlement under a DepositType, collects a comma-joined log and an
 * exception code, and hands itself to a callback on Dispose. Dispose only invokes the callback
 * passed to the constructor, so whatever processes DepositList runs at the end of a using block.
 * Nothing in this class applies the deposits itself.
 */
using System;
using System.Collections.Generic;

namespace CYMEZO.Game
{
    /// <summary>
    /// 资产结算对象
    /// </summary>
    public class Depository : IDisposable
    {
        #region Fields (3)

        /// <summary>
        /// 日志
        /// </summary>
        public string Log;

        /// <summary>
        /// Entries are added by callers; this class never reads them.
        /// </summary>
        public List<Deposit> DepositList = new List<Deposit>();

        /// <summary>
        /// Invoked by Dispose with this instance. It is called without a null check, so it must be
        /// set before Dispose runs.
        /// </summary>
        private Action<Depository> _disposeAction;

        #endregion Fields

        #region Constructors (1)

        public Depository(DepositType type, Action<Depository> disposeAction, string log = "")
        {
            this.DepositType = type;
            this.Log = log;

            _disposeAction = disposeAction;
        }

        #endregion Constructors

        #region Properties (3)

        public DepositType DepositType;
        /// <summary>
        /// Starts as Success; any other value makes HasException true.
        /// </summary>
        public GameExceptionType ExceptionType = GameExceptionType.Success;

        /// <summary>
        /// 是否发生了异常
        /// </summary>
        public bool HasException
        {
            get
            {
                return ExceptionType != GameExceptionType.Success;
            }
        }

        /// <summary>
        /// Defaults to true; nothing in this class reads it.
        /// </summary>
        public bool IsUpdatingObjective = true;

        #endregion Properties

        #region Methods (4)

        // Public Methods (4) 

        public void AppendLog(object obj)
        {
            // Each call prepends a comma. Starting from an empty log, AppendLog(5) then
            // AppendLog("x") gives ",5,x". obj must not be null, because ToString is called on it.
            Log = string.Format("{0},{1}", Log, obj.ToString());
        }
        public void Dispose()
        {
            _disposeAction.Invoke(this);
        }

        #endregion Methods
    }

    public class Deposit
    {
        #region Properties (8)

        public DepositMode Mode;

        public Gamer Gamer;

        public int RMB;

        public int Money;

        public GameValueType CostType;

        public int CostValue;

        public List<Item> ItemList;

        public bool IsTradable;

        #endregion Properties
    }
}
