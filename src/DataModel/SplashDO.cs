using MDSQCT.DataModel;
using System.Text;

namespace MDSQCT.DataModel
{
    /// <summary>
    /// This model is to be used to standardize the HHS security notice.  
    /// Very little controls are available in .NET 4.0 to present an inline hyperlink in section of the message.
    /// Instead of hacking the control, we should modify the text here 
    /// </summary>
    internal class SplashDO
    {
        private Globals mdsglobals = new Globals(); 

        /// <summary>
        /// Builds a new StringBuilder on every read, so edits to a returned instance never carry
        /// into the next read.
        /// </summary>
        public StringBuilder SplashScreenLanguage
        {
            get
            {
                return this.GetSplashScreenLanguage();
            }
        }

        #region model methods
        /// <summary>
        /// Returns the entire welcome message from the versions on 7/6/2017 and later.
        /// by joining multiple versions of the message texts.
        /// </summary>
        /// <returns>Returns the entire welcome message in one instance</returns>
        public StringBuilder GetSplashScreenLanguage()
        {
            StringBuilder sb = new StringBuilder();
            mdsglobals.InitializeGlobals();
            string strversion = mdsglobals.PubVersion;
            // Two line breaks, so each sentence stands as its own paragraph.
            string strNewLine = System.Environment.NewLine + System.Environment.NewLine;
            string strTab = "\t";
            // GetBullet returns a StringBuilder; ToString turns it into the single bullet
            // character.
            string strBullet = GetBullet().ToString();
            string strSpace = "  ";

            sb.Append("Welcome to MDS QCT version " + strversion + "." + strNewLine);
            sb.Append("This warning banner provides privacy and security notices consistent with applicable federal laws, directives, and other federal guidance for accessing this Government system, which includes (1) this computer network, (2) all computers connected to this network, and (3) all devices and storage media attached to this network or to a computer on this network." + strNewLine);
            sb.Append("This system is provided for Government-authorized use only." + strNewLine);
            sb.Append("Unauthorized or improper use of this system is prohibited and may result in disciplinary action and/or civil and criminal penalties." + strNewLine);
            sb.Append("Personal use of social media and networking sites on this system is limited as to not interfere with official work duties and is subject to monitoring." + strNewLine);
            sb.Append("By using this system, you understand and consent to the following: " + strNewLine);
            // Tab, two spaces, bullet and two spaces indent the consent items under the preceding
            // line.
            sb.Append(strTab + strSpace + strBullet + strSpace + "The Government may monitor, record, and audit your system usage, including usage of personal devices and email systems for official duties or to conduct HHS business. Therefore, you have no reasonable expectation of privacy regarding any communication or data transiting or stored on this system. At any time, and for any lawful Government purpose, the government may monitor, intercept, and search and seize any communication or data transiting or stored on this system." + strNewLine);
            sb.Append(strTab + strSpace + strBullet + strSpace + "Any communication or data transiting or stored on this system may be disclosed or used for any lawful Government purpose." + strNewLine);
            sb.Append(strNewLine);
            // No paragraph break is appended here, so the strNewLine on the next line is the only
            // separation before "Continue?".
            sb.Append("If this is a laptop that could be stolen, please make sure you encrypt your data and secure your device.");
            sb.Append(strNewLine);
            sb.Append("Continue?");

            return sb;
        }

        // paragraph 1
        public StringBuilder GetSplashScreenLanguage1()
        {
            StringBuilder sb = new StringBuilder();
            mdsglobals.InitializeGlobals();
            string strversion = mdsglobals.PubVersion;
            string strNewLine = System.Environment.NewLine + System.Environment.NewLine;

            sb.Append("Welcome to MDS QCT version " + strversion + "." + strNewLine);
            sb.Append("This warning banner provides privacy and security notices consistent with applicable federal laws, directives, and other federal guidance for accessing this Government system, which includes (1) this computer network, (2) all computers connected to this network, and (3) all devices and storage media attached to this network or to a computer on this network." + strNewLine);
            sb.Append("This system is provided for Government-authorized use only." + strNewLine);
            sb.Append("Unauthorized or improper use of this system is prohibited and may result in disciplinary action and/or civil and criminal penalties." + strNewLine);
            sb.Append("Personal use of social media and networking sites on this system is limited as to not interfere with official work duties and is subject to monitoring." + strNewLine);
            sb.Append("By using this system, you understand and consent to the following: " + strNewLine);

            return sb;
        }

        // paragraph 2
        public StringBuilder GetSplashScreenLanguage2()
        {
            StringBuilder sb = new StringBuilder();
            string strNewLine = System.Environment.NewLine + System.Environment.NewLine;

            sb.Append("The Government may monitor, record, and audit your system usage, including usage of personal devices and email systems for official duties or to conduct HHS business. Therefore, you have no reasonable expectation of privacy regarding any communication or data transiting or stored on this system. At any time, and for any lawful Government purpose, the government may monitor, intercept, and search and seize any communication or data transiting or stored on this system." + strNewLine);
            return sb;
        }

        // paragraph 3
        public StringBuilder GetSplashScreenLanguage3()
        {
            StringBuilder sb = new StringBuilder();
            string strNewLine = System.Environment.NewLine + System.Environment.NewLine;

            sb.Append("Any communication or data transiting or stored on this system may be disclosed or used for any lawful Government purpose." + strNewLine);
            return sb;
        }

        // paragraph 4
        public StringBuilder GetSplashScreenLanguage4()
        {
            StringBuilder sb = new StringBuilder();
            // No line breaks follow this paragraph, nor paragraph 5.

            sb.Append("If this is a laptop that could be stolen, please make sure you encrypt your data and secure your device.");
            return sb;
        }

        // paragraph 5
        public StringBuilder GetSplashScreenLanguage5()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Continue?");
            return sb;
        }

        #region bullet
        /// <summary>
        /// this bullet has to be handled differently, due to  WPF not having an inline hyperlink equivqlent 
        /// to a VB6 hypertext link.  This value is to be used as a parameter in the drawing builder above
        /// So that the text " See our policy" above, can be built into the string similar to the clickable 
        /// text that should appear there.
        /// </summary>
        /// <returns>Returns a string builder instance with the internal applicable value.</returns>
        public StringBuilder GetBullet()
        {
            StringBuilder sb = new StringBuilder();

            string strBullet = "\u2022";

            sb.Append(strBullet);
            return sb;
        }
        #endregion
        #endregion
    }

}
