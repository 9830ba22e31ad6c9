/*
 * Thrown by AlvavioHeader.TOCGetByName when neither the name nor the name plus ".xnb" is a TOC
 * entry; FileName keeps the requested name.
 */
using System;

namespace AlvavioBase
{
    public class AlvavioFileNotFoundInTOCException: Exception
    {
        private string _fileName;

        public AlvavioFileNotFoundInTOCException(string message, string fileName)
            : base(message)
        {
            _fileName = fileName;
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

    }
}
