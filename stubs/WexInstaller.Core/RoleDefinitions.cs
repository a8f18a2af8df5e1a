// Stand-in for the installer host's server role definitions (WexInstaller.Core): roles loaded with
// XmlSerializer from the role definitions file, the users to create, and the SQL that creates a
// user and grants the privileges of its role.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WexInstaller.Core
{
    public enum ServerAuthType { Password, Windows }

    public class Role
    {
        public string ID { get; set; }

        /// <summary>Each grant is "privileges ON scope", such as "SELECT, INSERT ON *.*".</summary>
        [XmlArrayItem("Grant")]
        public List<string> Grants { get; set; }
    }

    public class ServerUser
    {
        public Role UserRole { get; set; }

        public ServerAuthType AuthType { get; set; }

        public string Username { get; set; }

        public string Host { get; set; }

        public string Password { get; set; }

        public string WindowsSecurityTokenList { get; set; }
    }

    public class RoleDefinitions
    {
        public List<Role> Roles { get; set; }

        [XmlIgnore]
        public Version ServerVersion { get; set; }

        public string GetCreateUserSQL(ServerUser user)
        {
            if (user.AuthType == ServerAuthType.Windows)
            {
                return String.Format("CREATE USER {0} IDENTIFIED WITH authentication_windows AS {1}", Account(user), Literal(user.WindowsSecurityTokenList));
            }
            return String.Format("CREATE USER {0} IDENTIFIED BY {1}", Account(user), Literal(user.Password));
        }

        public List<string> GetUpdateUserSQL(ServerUser user)
        {
            List<string> sql = new List<string>();
            if (user.UserRole != null)
            {
                foreach (string grant in user.UserRole.Grants)
                {
                    sql.Add(String.Format("GRANT {0} TO {1}", grant, Account(user)));
                }
            }
            return sql;
        }

        private static string Account(ServerUser user)
        {
            return Literal(user.Username) + "@" + Literal(user.Host);
        }

        // CREATE USER and GRANT take no parameters, so the values are written as escaped literals.
        private static string Literal(string value)
        {
            return "'" + (value ?? String.Empty).Replace("\\", "\\\\").Replace("'", "''") + "'";
        }
    }
}
