/*
 * Holds result data in plain classes shaped for XmlSerializer, with no logic beyond storing
 * property values. A save result carries a link, error text, data and HTML, and may nest a control
 * result that has its own nullable state, message and HTML.
 */
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;


namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// XmlInclude registers both types with XmlSerializer, so it recognizes them when writing or
    /// reading this class.
    /// </summary>
    [
        XmlInclude(typeof(SaveDocumentResult)),
        XmlInclude(typeof(ControlDocumentResult))
    ]
    public class SaveDocumentResult
    {
        private string m_link;
        private string m_errorText;
        private string m_data;
        /// <summary>
        /// Stays null unless a caller assigns one; its Html is separate from this class's Html.
        /// </summary>
        private ControlDocumentResult m_controlDocumentResult;
        private string m_html;

        public string Link
        {
            get { return m_link; }
            set { m_link = value; }
        }

        public string ErrorText
        {
            get { return m_errorText; }
            set { m_errorText = value; }
        }

        public string Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public ControlDocumentResult ControlDocumentResult
        {
            get { return m_controlDocumentResult; }
            set { m_controlDocumentResult = value; }
        }

        public string Html
        {
            get { return m_html; }
            set { m_html = value; }
        }

    }

    public class ControlDocumentResult
    {
        /// <summary>
        /// Null means no state was assigned, which differs from 0; no value is given a meaning
        /// here.
        /// </summary>
        private int? m_State;
        private string m_errorMessage;
        private string m_html;

        public int? State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
            set { m_errorMessage = value; }
        }

        public string Html
        {
            get { return m_html; }
            set { m_html = value; }
        }

    }
}
