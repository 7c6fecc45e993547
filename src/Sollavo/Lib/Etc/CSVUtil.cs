using System.Collections;

namespace Sollavo.Lib.Etc
{
    public static class CSVUtil
    {
        /// <summary>
        /// One ArrayList of fields per non-empty line; fields are split at every comma (no quoting).
        /// </summary>
        public static ArrayList csvparse(string text)
        {
            ArrayList lines = new ArrayList();
            foreach (string line in text.Split('\n'))
            {
                string trimmed = line.TrimEnd('\r');
                if (trimmed.Length > 0)
                {
                    lines.Add(new ArrayList(trimmed.Split(',')));
                }
            }
            return lines;
        }
    }
}
