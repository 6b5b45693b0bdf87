/*
 * Tracks update-check results and user cancellations for voice resources. A lock guards the two
 * dictionaries, and a one-slot semaphore lets only one remote update check run at a time. Each
 * result is cached, so a resource is queried at most once, and CompleteUpdate later marks it as up
 * to date. GetUpdatableResources walks a list of resources, reporting progress as it checks each
 * one.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin
{
    static class VoiceResourceManager
    {
        static readonly System.Threading.Lock locker = new();
        static readonly SemaphoreSlim semaphore = new(1);
        static readonly Dictionary<IVoiceResource, bool> hasUpdateResults = [];
        static readonly Dictionary<IVoiceResource, bool> isUpdateCanceledResults = [];

        static bool IsUpdateCanceled(IVoiceResource resources)
        {
            // HasUpdateAsync calls this while it already holds the lock; that works because
            // System.Threading.Lock lets the same thread enter again.
            using var scope = locker.EnterScope();
            return isUpdateCanceledResults.TryGetValue(resources, out var result) && result;
        }

        public static void CancelUpdate(IVoiceResource resources)
        {
            // Cancellation is recorded only for resources that are already downloaded; for any
            // other resource the call does nothing, and it keeps being checked.
            if (!resources.IsDownloaded)
            {
                return;
            }
            using var scope = locker.EnterScope();
            isUpdateCanceledResults[resources] = true;
        }

        public static async Task<bool> HasUpdateAsync(IVoiceResource resources)
        {
            {
                using var scope = locker.EnterScope();
                // A cancelled resource reports no update without any query, and a cached result
                // returns without waiting on the semaphore.
                if (resources is null || IsUpdateCanceled(resources))
                {
                    return false;
                }
                if (hasUpdateResults.TryGetValue(resources, out var hasUpdate))
                {
                    return hasUpdate;
                }
            }
            await semaphore.WaitAsync();
            try
            {
                {
                    using var scope = locker.EnterScope();
                    // The cache is checked again because another caller may have stored this
                    // result while this one waited; that avoids a second query, and Add would
                    // throw on a duplicate key.
                    if (hasUpdateResults.TryGetValue(resources, out var hasUpdate2))
                    {
                        return hasUpdate2;
                    }
                }

                // The remote check runs outside the lock, because a Lock scope cannot span an
                // await; the semaphore alone keeps these checks one at a time.
                var result = await resources.HasUpdateAsync();
                {
                    using var scope = locker.EnterScope();
                    hasUpdateResults.Add(resources, result);
                }
                return result;
            }
            finally
            {
                // Releasing in finally means a failing check does not block later callers; nothing
                // is cached then, so the next call checks again.
                semaphore.Release();
            }
        }

        public static async Task<IEnumerable<IVoiceResource>> GetUpdatableResources(ProgressMessage progress, IEnumerable<IVoiceResource> resources)
        {
            var updatableResources = new List<IVoiceResource>();

            var targetResources = resources.Where(x => !IsUpdateCanceled(x)).ToList();
            for (var i = 0; i < targetResources.Count; i++)
            {
                var resource = targetResources[i];
                // Reports progress before each check, so four resources give 0, 0.25, 0.5 and
                // 0.75, and this loop never reports 1.
                progress.Report((double)i / targetResources.Count, string.Format(Texts.VoiceResourceCheckingMessage, resource.Name));
                var isUpdateMaybeNeeded = await HasUpdateAsync(resource);
                // A resource that is not downloaded is always included, whatever its update check
                // returns.
                if (!resource.IsDownloaded || isUpdateMaybeNeeded)
                {
                    updatableResources.Add(resource);
                }
            }
            return updatableResources;
        }

        public static void CompleteUpdate(IVoiceResource resources)
        {
            using var scope = locker.EnterScope();
            // Overwrites any cached result with false, so later checks report no update from the
            // cache without querying again.
            hasUpdateResults[resources] = false;
        }
    }
}
