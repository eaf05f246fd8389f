/*
 * Checks HasAccess on a fresh temp folder: Write is granted at first, then refused once a
 * deny-Write rule for the current user is added, while Read stays allowed.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Xunit;

namespace SetBackground.Tests
{
    public class UserSecurityTests
    {
        [Fact]
        public void HasAccess_FollowsAllowAndDenyRulesOfTheFolder()
        {
            DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var denyWrite = new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.Write, AccessControlType.Deny);
            var security = new UserSecurity();
            try
            {
                // Relies on the temp folder granting the current user Write through inherited
                // rules.
                Assert.True(security.HasAccess(folder, FileSystemRights.Write));

                DirectorySecurity acl = folder.GetAccessControl();
                acl.AddAccessRule(denyWrite);
                folder.SetAccessControl(acl);

                Assert.False(security.HasAccess(folder, FileSystemRights.Write));
                // Read and Write share no bits, so the deny rule does not match Read.
                Assert.True(security.HasAccess(folder, FileSystemRights.Read));
            }
            finally
            {
                // Removes the same rule object, which undoes the earlier change before the folder
                // is deleted.
                DirectorySecurity acl = folder.GetAccessControl();
                acl.RemoveAccessRule(denyWrite);
                folder.SetAccessControl(acl);
                folder.Delete(true);
            }
        }
    }
}
