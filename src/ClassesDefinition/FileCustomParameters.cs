/*
 * Groups a directory with a template file name and extension. The only public constructor sets all
 * three through the properties, and each can be changed afterwards.
 */
using System;

namespace Selriro.Common.ClassesDefinition
{
    public class FileCustomParameters
    {
        string directory;
        public string Directory
        {
            get { return directory; }
            set { directory = value; }
        }

        string templateFileName;
        public string TemplateFileName
        {
            get { return templateFileName; }
            set { templateFileName = value; }
        }

        string templateFileExt;
        public string TemplateFileExt
        {
            get { return templateFileExt; }
            set { templateFileExt = value; }
        }

        /// <summary>
        /// Callers outside the class must use the three-argument constructor; this one leaves all
        /// three strings null.
        /// </summary>
        private FileCustomParameters() { }

        public FileCustomParameters(String directory, String templateFileName, String templateFileExt)
        {
            Directory = directory;
            TemplateFileName = templateFileName;
            TemplateFileExt = templateFileExt;
        }
    }
}
