/*
 * Abstract base for entities that produce SQL command text: subclasses return insert, update and
 * delete statements as strings, and GetOperation selects one of them from an OperationType value.
 */
namespace MireRex.SMTPRedirect.DataAccessLayer.Entities
{
    using System;
    using System.Data.SqlClient;
    using SD = System.Data;
    using SDC = System.Data.SqlClient;

    [Serializable()]
    public abstract class IEntity
    {
        public enum OperationType
        {
            Insert,
            Update,
            Delete
        }

        internal abstract String GetInsert();

        internal abstract String GetUpdate();

        internal abstract String GetDelete();

        internal abstract String GetOperation(IEntity.OperationType Type);
    }
}
