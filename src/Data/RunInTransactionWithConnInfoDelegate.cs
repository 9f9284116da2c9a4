using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.Data
{
    /// <summary>
    /// Work that RunInTransaction.Run runs in one transaction on the connection it is handed.
    /// </summary>
    public delegate void RunInTransactionWithConnInfoDelegate(BIConnectionInfo connectionInfo);
}
