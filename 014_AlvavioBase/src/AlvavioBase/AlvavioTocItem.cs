/*
 * One TOC entry: a file name plus its start position and length.
 */
namespace AlvavioBase
{
    public class AlvavioTocItem
    {
        public string FileName;
        public long StartPos;
        public long Length;

    }



}
