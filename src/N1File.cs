/*
 * Carries one file's update record as raw strings; SwUpdate parses swRev and fileSize, using 0
 * when either fails to parse.
 */
namespace N1_Updater
{
    public class N1File
    {
        public string destFolder { get; set; }
        /// <summary>
        /// Converted with Convert.ToDateTime, which throws on unparseable text.
        /// </summary>
        public string fileDateTime { get; set; }
        public string filename { get; set; }
        public string fileNamePrepended { get; set; }
        public string fileSize { get; set; }
        public string isUpToDate { get; set; }
        public string swRev { get; set; }
    }
}
