namespace Kingdee.ERP.BI.Data
{
    /// <summary>
    /// Work that RunInTransaction.Run runs in one transaction on the default connection.
    /// </summary>
    public delegate void RunInTransactionDelegate();
}
