/*
 * Loads the user's saved database connections and registry settings when constructed, and falls
 * back to a credential dialog when none are saved. The constructor reads product flags from the
 * current user's registry key. It then turns each element below the root of the settings XML file
 * into a UserConnection, reversing the character shift that Encrypt applied to its user name and
 * password. With no file or no saved elements, it asks for credentials, writes them as a new
 * one-entry file and selects that connection. Host then maps the selected connection's environment
 * to a pair of auth and API base addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Windows.Forms;

namespace N1_Updater
{
    /// <summary>
    /// One saved connection; once loaded, Username and Password hold plain text, and the shifted
    /// form exists only in the XML file.
    /// </summary>
    public class UserConnection
    {
        public string ConnectionName { get; set; }
        public n1Environment Environment { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }


    public class C_DbSetup
    {


        public bool IsSqlServer;      // MS SQL Server or Oracle (FALSE)
        public bool Is64Bit;          // is it 64 bit version of MS SQL Server (ignored for Oracle)
            
        public bool IsPro;            // Pro or Standard


        /// <summary>
        /// Set only when the credential dialog is cancelled; the constructor then returns without
        /// adding any connection.
        /// </summary>
        public bool IsSetupCancelled;

        private Dictionary<string, string>  DEFAULT_HOST = new Dictionary<string, string>
            { 
                { "auth", "https://auth.service.example:8443" },
                { "api",  "https://api.service.example:8443"  }
            };

        private Dictionary<string, string> DEFAULT_HOST_UAT = new Dictionary<string, string>
        {
                { "auth", "https://uat-auth.service.example" },
                { "api",  "https://uat-api.service.example"},
        };

        private Dictionary<string, string> DEFAULT_HOST_OTHER = new Dictionary<string, string>
        {
                { "auth", "https://qa-auth.service.example" },
                { "api",  "https://qa-api.service.example"},
        };

        /// <summary>
        /// Reads SelectedConnection.Environment, so SelectedConnection must be set before Host is
        /// used; the constructor sets it only on the dialog path. Any environment value not listed
        /// falls back to the production addresses.
        /// </summary>
        public Dictionary<string, string> Host
        {
            get
            {
                switch (SelectedConnection.Environment)
                {
                    case n1Environment.Production: return DEFAULT_HOST;
                    case n1Environment.UAT: return DEFAULT_HOST_UAT;
                    case n1Environment.Other: return DEFAULT_HOST_OTHER;
                    default: return DEFAULT_HOST;
                }
            }
        }

        public UserConnection SelectedConnection { get; set; }
        public string RegName = "";
        public List<UserConnection> UserConnections = new List<UserConnection>();

       
        /// <summary>
        /// Settings file under the roaming profile; the dialog path creates its folder before
        /// saving.
        /// </summary>
        public string xmlPath = Environment.GetEnvironmentVariable("USERPROFILE") + @"\AppData\Roaming\Narrative1\AppSettings.xml";
        public string xmlConnName = "";
        public string xmlUsername = "";
        public string xmlPassword = "";

        public string DefaultTemplates = "";

        public C_DbSetup()
        {
            var entryFound = true;
            // All setup runs inside one catch-all try, so an exception at any step leaves the
            // object with whatever fields were set up to that point.
            try
            {
                ModifyRegistry MyRegistry = new ModifyRegistry();
                MyRegistry.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
                MyRegistry.SubKey = @"SOFTWARE\VB and VBA Program Settings\Narrative1\Narrative Software";

                RegName = EmptyIfNull(MyRegistry.Read("Name"));
                DefaultTemplates = EmptyIfNull(MyRegistry.Read("Narrative1 Templates"));
                // Only the exact string "True" counts; a missing value or "true" in another case
                // gives false.
                IsSqlServer = ("True" == MyRegistry.Read("MSSQLVersion"));
                Is64Bit = false;     // always 32 bit

                IsPro = ("True" == MyRegistry.Read("IsPro"));


                // A missing file and a file with no entries both clear entryFound, which sends
                // setup to the credential dialog below.
                if (File.Exists(xmlPath))
                {
                    XmlTextReader settingsReader = new XmlTextReader(xmlPath);
                    settingsReader.XmlResolver = null;
                    XmlDocument settingsDocument = new XmlDocument();
                    settingsDocument.Load(settingsReader);
                    // Every descendant of the root becomes a connection. Element names are
                    // unescaped by DecodeName to undo the EncodeLocalName used when saving, and a
                    // missing or unrecognised Environment attribute gives Production, matched
                    // case-insensitively.
                    var allConnections = XDocument.Load(xmlPath).Root.Descendants()
                        .Select(item => new UserConnection()
                        {
                            ConnectionName = XmlConvert.DecodeName(item.Name.LocalName),
                            Username = Decrypt(item.Attribute("UserName")?.Value ?? ""),
                            Password = Decrypt(item.Attribute("Password")?.Value ?? ""),
                            Environment = Enum.TryParse(item.Attribute("Environment")?.Value, true, out n1Environment environment)
                                ? environment
                                : n1Environment.Production
                        }).ToList();
                    settingsReader.Close();
                    if (allConnections.Count > 0)
                    {
                        UserConnections.AddRange(allConnections);                     
                    }
                    else
                    {
                        // An empty file is removed so the dialog path rebuilds it.
                        if (File.Exists(xmlPath)) File.Delete(xmlPath);
                        entryFound = false;
                    }

                }
                else
                {
                    entryFound = false;
                }


                if (!entryFound)
                {
                    // display credential dialog
                    F_EnterCredentials F_Credential = new F_EnterCredentials();
                    // set default values for credentials
                    F_Credential.txtDatabase.Text = EmptyIfNull(MyRegistry.Read("Database"));
                    F_Credential.txtUsername.Text = EmptyIfNull(MyRegistry.Read("User"));                             // User id
                    F_Credential.txtPassword.Text = EmptyIfNull(MyRegistry.Read("Password"));                         // Default password
                    DialogResult dialogResult = F_Credential.ShowDialog();
                    if (dialogResult == DialogResult.Cancel)
                    {
                        IsSetupCancelled = true;
                        return;
                    }

                    var xmlContent = new XmlDocument();
 
                    XmlNode rootNode = xmlContent.CreateElement("RootElement");
                    xmlContent.AppendChild(rootNode);

                    // The database name becomes the element name, so EncodeLocalName escapes
                    // characters not allowed in XML names; for example, a space becomes _x0020_.
                    XmlNode userDetails = xmlContent.CreateElement(XmlConvert.EncodeLocalName(F_Credential.txtDatabase.Text));
                    XmlAttribute userNameAttr = xmlContent.CreateAttribute("UserName");
                    userNameAttr.Value = Encrypt(F_Credential.txtUsername.Text);
                    userDetails.Attributes.Append(userNameAttr);
                    XmlAttribute passwordAttr = xmlContent.CreateAttribute("Password");
                    passwordAttr.Value = Encrypt(F_Credential.txtPassword.Text);
                    userDetails.Attributes.Append(passwordAttr);
                    XmlAttribute attrEnvironment = xmlContent.CreateAttribute("Environment");
                    // The environment is stored as the dropdown's text, which the loader above
                    // parses back case-insensitively.
                    attrEnvironment.Value = F_Credential.ddlEnvironment.Text;
                    userDetails.Attributes.Append(attrEnvironment);

                    rootNode.AppendChild(userDetails);
                    Directory.CreateDirectory(Environment.GetEnvironmentVariable("USERPROFILE") + @"\AppData\Roaming\Narrative1");
                    // Save writes a document holding only this one connection.
                    xmlContent.Save(xmlPath);
                    // The in-memory copy keeps plain credentials and an upper-cased name, while
                    // the file keeps the name as typed and the credentials shifted.
                    UserConnections.Add(new UserConnection()
                    {
                        ConnectionName = F_Credential.txtDatabase.Text.ToUpper(),
                        Environment = (n1Environment)Enum.Parse(typeof(n1Environment), F_Credential.ddlEnvironment.Text, true),
                        Password = F_Credential.txtPassword.Text,
                        Username = F_Credential.txtUsername.Text
                    });

                    SelectedConnection = new UserConnection()
                    {
                        ConnectionName = F_Credential.txtDatabase.Text.ToUpper(),
                        Environment = (n1Environment)Enum.Parse(typeof(n1Environment), F_Credential.ddlEnvironment.Text, true),
                        Password = F_Credential.txtPassword.Text,
                        Username = F_Credential.txtUsername.Text

                    };
                }
            }
            catch { }
        }

        /// <summary>
        /// Subtracts the string's length from every character code. This undoes Encrypt because the
        /// shift never changes the length, so both directions use the same amount; for example,
        /// "cd" has length 2 and gives back "ab". An empty string returns empty.
        /// </summary>
        public string Decrypt(string name)
        {
            string NewName = "";
            long NameLen = name.Length;
            for (var w = 1; w <= NameLen; w++)
            {
                char NameDec = (char)(Convert.ToChar(name.Substring(w - 1, 1)) - NameLen);
                NewName = NewName + NameDec;
            }
            return NewName;
        }

        /// <summary>
        /// Adds the string's length to each character code, so "ab" (length 2) becomes "cd". The
        /// same letter therefore encodes differently in strings of different lengths.
        /// </summary>
        public string Encrypt(string name)
        {
            string NewName = "";
            long NameLen = name.Length;
            for (var w = 1; w <= NameLen; w++)
            {
                char NameEnc = (char)(Convert.ToChar(name.Substring(w - 1, 1)) + NameLen);
                NewName = NewName + NameEnc;
            }
            return NewName;

        }

        /// <summary>
        /// Registry reads may return null; this keeps the string fields that hold them non-null.
        /// </summary>
        private string EmptyIfNull(string sInput) => sInput is null ? "" : sInput;
    }
}
