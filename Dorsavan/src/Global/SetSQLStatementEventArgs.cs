/*
 * Event data carrying a request kind and a SqlCommand, both fixed at construction and exposed only
 * through read-only properties.
 */
using System;
using System.Data.SqlClient;

namespace Dorsavan.Global
{
    public class SetSQLStatementEventArgs : EventArgs
    {
        /// <summary>
        /// The command reference is stored as passed, so handlers work on the raiser's own
        /// SqlCommand instance and any change they make is visible to it.
        /// </summary>
        public SetSQLStatementEventArgs(RequestType pRequest, SqlCommand psSqlCommand)
        {
            request = pRequest;
            sSqlCommand = psSqlCommand;
        }
        /// <summary>
        /// Delete is 0 and therefore the default RequestType.
        /// </summary>
        public enum RequestType
        {
            Delete,
            Edit,
            New,
            Select
        }
        private RequestType request;
        private SqlCommand sSqlCommand;
        public RequestType Request
        {
            get
            {
                return request;
            }
        }
        public SqlCommand PropSqlCommand
        {
            get
            {
                return sSqlCommand;
            }
        }
    }
}
