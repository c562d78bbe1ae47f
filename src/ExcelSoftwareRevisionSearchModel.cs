using System.Data.SqlClient;
using System.Net.Http;
using System.Runtime.Serialization.Json;

namespace N1_Updater
{
    public class ExcelSoftwareRevisionSearchModel
    {
        public double SwRev { get; set; }
        public int UserId { get; set; }
    }
}
