/*
 * Decides from the directory's access control list whether the current Windows user may write data
 * into it, without trying to write.
 */
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace YukkuriMovieMaker.Commons
{
    public class DirectoryAccess
    {
        // ディレクトリアクセスルールを取得する
        public static bool CanWrite(string path)
        {
            // 現在ログインしているユーザが所属している グループSID のコレクション取得
            var groupSidList = WindowsIdentity.GetCurrent().Groups;

            // 現在ログインしているユーザのユーザーSIDを取得
            var userSID = WindowsIdentity.GetCurrent().User?.Value;

            // アクセスルールを全て取得
            var directory = new DirectoryInfo(path);
            // Both explicit and inherited rules are read, and only those naming the user's own SID
            // or one of the user's group SIDs are kept.
            var accessRules = directory.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier)).OfType<FileSystemAccessRule>()
                // ユーザーSIDまたは所属しているグループSIDのIDでフィルタ
                .Where(rule => groupSidList?.Contains(rule.IdentityReference) == true || rule.IdentityReference.Value == userSID);

            // 書き込み権限拒否設定
            var denyWriteRules = accessRules
                .Where(rule => rule.AccessControlType == AccessControlType.Deny)
                .Where(rule => rule.FileSystemRights.HasFlag(FileSystemRights.WriteData));
            // Any matching deny rule with WriteData decides false; otherwise the result is true
            // only if some matching allow rule grants WriteData, so a directory with no matching
            // rules counts as not writable.
            if (!denyWriteRules.Any())
            {
                // 書き込み権限付与設定
                var allowWriteRules = accessRules
                    .Where(rule => rule.AccessControlType == AccessControlType.Allow)
                    .Where(rule => rule.FileSystemRights.HasFlag(FileSystemRights.WriteData));
                return allowWriteRules.Any();
            }

            return false;
        }
    }
}
