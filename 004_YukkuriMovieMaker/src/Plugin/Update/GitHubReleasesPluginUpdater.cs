/*
 * Update source for a plugin published as GitHub releases. The owner and repository given at
 * construction build the project page link and pick which releases to fetch. The running version
 * is read from the assembly that defines T, and the fetched releases are turned into update
 * entries.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Update
{
    public class GitHubReleasesPluginUpdater<T> : IPluginUpdater where T : IPlugin
    {
        private string user;
        private string repo;

        public GitHubReleasesPluginUpdater(string user, string repo)
        {
            this.user = user;
            this.repo = repo;
        }

        public string PluginUrl => $"https://github.com/{user}/{repo}";

        public PluginVersion CurrentVersion => PluginVersion.FromAssemblyInformationalVersion(typeof(T));

        public async Task<IPluginUpdateInfo[]> GetUpdatesAsync()
        {
            var releases = await GitHubReleasesAPI.GetReleasesFromZenvelioNetAsync(user, repo);
            // Releases that TryParse rejects are dropped, and a null release list gives an empty
            // array.
            return releases?
                .Select(r => GitHubReleasesPluginUpdateInfo.TryParse(r, out var i) ? i : null)
                .OfType<GitHubReleasesPluginUpdateInfo>()
                .ToArray() ?? [];
        }
    }
}
