/*
 * A FileNotFoundException that also carries two caller-supplied strings, AlvavioFileName and
 * FullCall, both readable and replaceable after construction.
 */
using System.IO;

namespace AlvavioBase
{
    public class AlvavioFileNotFoundException: FileNotFoundException
    {
        private string _alvavioFileName;
        private string _fullCall;

        /// <summary>
        /// Message and fileName go to FileNotFoundException; the other two are stored as given,
        /// null included.
        /// </summary>
        public AlvavioFileNotFoundException(string message, string fileName, string alvavioFileName, string fullCall)
            : base(message, fileName)
        {
            _alvavioFileName = alvavioFileName;
            _fullCall = fullCall;
        }

        public string AlvavioFileName
        {
            get { return _alvavioFileName; }
            set { _alvavioFileName = value; }
        }
        public string FullCall
        {
            get { return _fullCall; }
            set { _fullCall = value; }
        }

    }
}
