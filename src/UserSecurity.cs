using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SetBackground
{
    public class UserSecurity
    {
        /// <summary>
        /// Tells whether the current Windows user holds every bit of the given right on the folder itself,
        /// from its explicit and inherited access rules: allowed to the user or one of its groups, and denied to none of them.
        /// </summary>
        public bool HasAccess(DirectoryInfo directory, FileSystemRights right)
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            HashSet<IdentityReference> sids = new HashSet<IdentityReference> { identity.User };
            foreach (IdentityReference group in identity.Groups)
            {
                sids.Add(group);
            }

            FileSystemRights allowed = 0;
            // Rules are read as SecurityIdentifier so they compare equal to the user and group
            // SIDs collected above.
            AuthorizationRuleCollection rules = directory.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
            foreach (FileSystemAccessRule rule in rules)
            {
                // InheritOnly rules apply to the folder's children, not to the folder itself.
                if ((rule.PropagationFlags & PropagationFlags.InheritOnly) != 0 || !sids.Contains(rule.IdentityReference))
                {
                    continue;
                }
                if (rule.AccessControlType == AccessControlType.Deny)
                {
                    // A deny on any one bit of the asked right fails the whole check, whatever
                    // else is allowed.
                    if ((rule.FileSystemRights & right) != 0)
                    {
                        return false;
                    }
                }
                else
                {
                    // Allows add up across rules: Read from one group and Write from another
                    // together pass Read | Write.
                    allowed |= rule.FileSystemRights;
                }
            }
            // A right of 0 always passes, because no deny can match it and no bit is missing.
            return (allowed & right) == right;
        }
    }
}
