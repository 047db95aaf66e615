/*
 * After a SqlException with number -2, rolls back any open transaction on the same connection.
 * Other errors are ignored, and any failure of the rollback itself is swallowed.
 */
using System.Data;
using System.Data.SqlClient;

namespace Selriro.Common.DbSupport
{
	public class Utils
    {
        public static void HandleSqlException(SqlCommand command, SqlException e)
        {
            try
            {
                if (e.Number == -2) //timeout
                {
                    SqlCommand cmdRollback = command.Connection.CreateCommand();
                    cmdRollback.CommandText = "IF @@TRANCOUNT > 0 BEGIN ; ROLLBACK ;END;";
                    cmdRollback.CommandType = System.Data.CommandType.Text;
                    // Zero means the rollback has no time limit.
                    cmdRollback.CommandTimeout = 0;
                    cmdRollback.ExecuteNonQuery();
                }
            }
            catch { };

        }
    }
}
