/*
 * Holds a success flag, an error message and HTML text as one result object; anyone can read the
 * properties, but only code in the same assembly can set them.
 */
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Data.Common;

namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Summary description for SignService
    /// </summary>
    public class SignDocumentsResult
    {
        private bool m_success;
        private string m_errorMessage;
        private string m_html;

        public bool Success
        {
            get { return m_success; }
            internal set { m_success = value; }
        }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
            internal set { m_errorMessage = value; }
        }

        public string Html
        {
            get { return m_html; }
            internal set { m_html = value; }
        }
    }
}
