// Stand-in for the vendor sign-in service's description of the signed-in user.
using System.Collections.Generic;

namespace GarsalinSDK.WebSDK.OAuth.Responses
{
    public class UserInfo
    {
        public string UserName { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        /// <summary>
        /// The values of each claim of the user.
        /// </summary>
        public Dictionary<string, List<string>> Claims { get; set; } = new Dictionary<string, List<string>>();
    }
}
