/*
 * Holds a software revision number and a user id together as one search value.
 */
namespace N1_Updater
{
    public class ExcelSoftwareRevisionSearchModel
    {
        public double SwRev { get; set; }
        public int UserId { get; set; }
    }
}
