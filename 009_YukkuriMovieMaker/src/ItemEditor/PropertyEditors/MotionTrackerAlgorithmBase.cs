/*
 * Defines the selectable motion tracking algorithms, each of which supplies an OpenCV Tracker, and
 * fetches the model files that the neural trackers need before one can be created. A caller takes
 * an entry from Algorithms, awaits DownloadAsync, then calls CreateTracker. For GOTURN, DaSiamRPN,
 * Nano and Vit, CreateTracker reads files from a per-algorithm folder under the user directory
 * that DownloadAsync fills. CSRT, KCF and MIL need no files. The shared static helpers stream a
 * URL to a file with progress and unpack plain or split archives. DownloadFileAsync deletes its
 * partial file on any failure, while the two extract helpers remove newly created files only on
 * cancellation.
 */
using System;
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using OpenCvSharp;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;

/// <summary>
/// Contract for one tracking algorithm: a display name, a model fetch that each implementation here
/// skips when its files already exist, and a tracker factory.
/// </summary>
public abstract class MotionTrackerAlgorithmBase
{
    public abstract string Name { get; }
    /// <summary>
    /// Implementations that fetch files rethrow cancellation unchanged and wrap any other failure
    /// in MotionTrackerManualInstallRequiredException.
    /// </summary>
    public abstract Task DownloadAsync(ProgressMessage progressMessage, CancellationToken token);
    /// <summary>
    /// For the algorithms that read model files, DownloadAsync must have completed before this is
    /// called.
    /// </summary>
    public abstract Tracker CreateTracker();

    /// <summary>
    /// This is expression-bodied, so every read builds a new array of fresh instances; it lists
    /// five of the algorithm classes in this order.
    /// </summary>
    public static MotionTrackerAlgorithmBase[] Algorithms =>
           [
               new MotionTrackerCSRTAlgorithm(),
               new MotionTrackerGOTURNAlgorithm(),
               new MotionTrackerDaSiamRPNAlgorithm(),
               new MotionTrackerNanoAlgorithm(),
               new MotionTrackerVitAlgorithm(),
           ];

    /// <summary>
    /// Runs the executable at sevenZipPath with x (extract with folder paths), -y (answer yes to
    /// prompts) and -o set to dir. Only the first volume is passed; the extractor opens the
    /// numbered parts that sit beside it.
    /// </summary>
    protected async static Task ExtractSplitZipAsync(ProgressMessage progressMessage, string sevenZipPath, string zip1File, string dir, CancellationToken token)
    {
        var zipFileName = Path.GetFileName(zip1File);

        progressMessage.Report(-1, string.Format(Texts.ExtractFileMessage, zipFileName));

        Process? process = null;
        // Snapshot of file names taken before extraction. On cancellation only names absent from
        // this list are deleted, so files already in dir survive even if the extractor overwrote
        // them.
        var beforeFiles = Directory.GetFiles(dir);

        try
        {
            var psi = new ProcessStartInfo()
            {
                FileName = sevenZipPath,
                Arguments = $"x -y \"{zip1File}\" -o\"{dir}\"",
                WorkingDirectory = dir,
                UseShellExecute = false,
                CreateNoWindow = true,
            };

            process = Process.Start(psi);
            // Cancelling the token ends this wait with OperationCanceledException but leaves the
            // child process running, which is why the catch kills it before deleting files.
            await process.WaitForExitAsync(token);
        }
        catch (OperationCanceledException)
        {
            process?.Kill();
            // 途中で解凍したファイルを削除
            foreach (var item in Directory.GetFiles(dir).Except(beforeFiles).ToArray())
            {
                File.Delete(item);
            }
            throw;
        }
        finally
        {
            // Releases the process handle on every path, including after Kill.
            process?.Dispose();
        }
    }

    /// <summary>
    /// Unpacks an ordinary zip into dir on a thread-pool thread using System.IO.Compression.
    /// </summary>
    protected async static Task ExtractZipAsync(ProgressMessage progressMessage, string zipFilePath, string dir, CancellationToken token)
    {
        var zipFileName = Path.GetFileName(zipFilePath);

        progressMessage.Report(-1, string.Format(Texts.ExtractFileMessage, zipFileName));

        var beforeFiles = Directory.GetFiles(dir);

        try
        {
            await Task.Run(() =>
            {
                // This overload does not overwrite, so it throws if an entry's target file already
                // exists in dir.
                ZipFile.ExtractToDirectory(zipFilePath, dir);
            }, token);
        }
        catch (OperationCanceledException)
        {
            // 途中で解凍したファイルを削除
            foreach (var item in Directory.GetFiles(dir).Except(beforeFiles).ToArray())
            {
                File.Delete(item);
            }
            throw;
        }
    }

    /// <summary>
    /// Streams url into path while reporting byte counts, and deletes the target file if anything
    /// fails, including cancellation.
    /// </summary>
    protected async static Task DownloadFileAsync(ProgressMessage progressMessage, string url, string path, CancellationToken token)
    {
        try
        {
            var fileName = Path.GetFileName(path);

            progressMessage.Report(0, string.Format(Texts.DownloadingFileMessage, fileName, 0, "???"));

            // ResponseHeadersRead returns once the headers arrive, so the body is read in chunks
            // instead of being buffered whole in memory.
            var response = await HttpClientFactory.Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token);
            // A non-success status throws here and lands in the catch below.
            response.EnsureSuccessStatusCode();
            var stream = await response.Content.ReadAsStreamAsync(token);
            await using (stream)
            {
                // FileMode.Create truncates any existing file, so a new attempt starts writing
                // from zero.
                var file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                await using (file)
                {
                    // 81920 bytes is the same size as the default Stream.CopyTo buffer.
                    var buffer = new byte[81920];
                    long totalBytesRead = 0;
                    // This is -1 when the response carries no Content-Length.
                    var totalBytes = response.Content.Headers.ContentLength ?? -1L;
                    int bytesRead;
                    while ((bytesRead = await stream.ReadAsync(buffer, token)) > 0)
                    {
                        await file.WriteAsync(buffer.AsMemory(0, bytesRead), token);
                        totalBytesRead += bytesRead;

                        var progressStr = string.Format(Texts.DownloadingFileMessage, fileName, totalBytesRead, totalBytes);
                        // Fraction done: for example, 40,000,000 of 100,000,000 bytes reports 0.4.
                        progressMessage.Report((double)totalBytesRead / totalBytes, progressStr);
                    }
                }
            }
        }
        catch
        {
            // 失敗したら残りカスを削除する
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            // Rethrows unchanged, so callers still see cancellation as OperationCanceledException.
            throw;
        }
    }
}

/// <summary>
/// Built into OpenCV with no model files, so DownloadAsync has nothing to do.
/// </summary>
public class MotionTrackerCSRTAlgorithm : MotionTrackerAlgorithmBase
{
    public override string Name => "CSRT";

    public override Task DownloadAsync(ProgressMessage progressMessage, CancellationToken token) => Task.CompletedTask;

    public override Tracker CreateTracker() => OpenCvSharp.Tracking.TrackerCSRT.Create();
}

/// <summary>
/// Same shape as CSRT: there are no external files, and the tracker comes from the tracking module.
/// </summary>
public class MotionTrackerKCFAlgorithm : MotionTrackerAlgorithmBase
{
    public override string Name => "KCF";

    public override Task DownloadAsync(ProgressMessage progressMessage, CancellationToken token) => Task.CompletedTask;

    public override Tracker CreateTracker() => OpenCvSharp.Tracking.TrackerKCF.Create();
}

public class MotionTrackerMILAlgorithm : MotionTrackerAlgorithmBase
{
    public override string Name => "MIL";

    public override Task DownloadAsync(ProgressMessage progressMessage, CancellationToken token) => Task.CompletedTask;

    public override Tracker CreateTracker() => OpenCvSharp.TrackerMIL.Create();
}

/// <summary>
/// The caffemodel arrives as a four-volume split archive that unpacks to goturn.caffemodel.zip,
/// which in turn unpacks to goturn.caffemodel. The prototxt is a single plain file.
/// </summary>
public class MotionTrackerGOTURNAlgorithm : MotionTrackerAlgorithmBase
{
    private const string zipFileName = "goturn.caffemodel.zip";
    private const string zip1FileName = "goturn.caffemodel.zip.001";
    private const string zip2FileName = "goturn.caffemodel.zip.002";
    private const string zip3FileName = "goturn.caffemodel.zip.003";
    private const string zip4FileName = "goturn.caffemodel.zip.004";
    private const string caffeModelFileName = "goturn.caffemodel";
    private const string prototxtFileName = "goturn.prototxt";

    /// <summary>
    /// Keys are bare file names and values are their source URLs. Only the four volumes and the
    /// prototxt appear, because both zip stages are produced locally.
    /// </summary>
    private readonly Dictionary<string, string> resources = new()
    {
        [zip1FileName] = "https://github.com/opencv/opencv_extra/blob/c4219d5eb3105ed8e634278fad312a1a8d2c182d/testdata/tracking/goturn.caffemodel.zip.001?raw=true",
        [zip2FileName] = "https://github.com/opencv/opencv_extra/blob/c4219d5eb3105ed8e634278fad312a1a8d2c182d/testdata/tracking/goturn.caffemodel.zip.002?raw=true",
        [zip3FileName] = "https://github.com/opencv/opencv_extra/blob/c4219d5eb3105ed8e634278fad312a1a8d2c182d/testdata/tracking/goturn.caffemodel.zip.003?raw=true",
        [zip4FileName] = "https://github.com/opencv/opencv_extra/blob/c4219d5eb3105ed8e634278fad312a1a8d2c182d/testdata/tracking/goturn.caffemodel.zip.004?raw=true",
        [prototxtFileName] = "https://github.com/opencv/opencv_extra/blob/c4219d5eb3105ed8e634278fad312a1a8d2c182d/testdata/tracking/goturn.prototxt?raw=true",
    };

    public override string Name => "GOTURN";

    /// <summary>
    /// Takes the cheapest route available first. It returns if both model files exist, then reuses
    /// volumes already on disk, then reuses an intermediate zip, and only after that downloads what
    /// is missing.
    /// </summary>
    public async override Task DownloadAsync(ProgressMessage progressMessage, CancellationToken token)
    {
        var dir = GetResourceDir();

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        try
        {
            var caffeModelFile = Path.Combine(dir, caffeModelFileName);
            var prototxtFile = Path.Combine(dir, prototxtFileName);

            if (File.Exists(caffeModelFile) && File.Exists(prototxtFile))
            {
                return;
            }

            var zip1File = Path.Combine(dir, zip1FileName);
            var zip2File = Path.Combine(dir, zip2FileName);
            var zip3File = Path.Combine(dir, zip3FileName);
            var zip4File = Path.Combine(dir, zip4FileName);
            var zipFiles = new[] { zip1File, zip2File, zip3File, zip4File };

            // 7zr.exe ships per architecture under the app resource bin folder, and the OS bitness
            // picks x64 or x86.
            var sevenZipPath = Path.Combine(AppDirectories.ResourceDirectory, "bin", Environment.Is64BitOperatingSystem ? "x64" : "x86", "7zr.exe");
            // Covers an earlier run that downloaded all four volumes but did not finish
            // extracting; the volumes are deleted once the extractor returns.
            if (zipFiles.All(File.Exists) && File.Exists(sevenZipPath))
            {
                await ExtractSplitZipAsync(progressMessage, sevenZipPath, zip1File, dir, token);

                foreach (var item in zipFiles)
                {
                    File.Delete(item);
                }
            }

            var zipFile = Path.Combine(dir, zipFileName);

            // Picks up an intermediate zip, whether it was just produced above or left behind by
            // an earlier run.
            if (!File.Exists(caffeModelFile) && File.Exists(zipFile))
            {
                await ExtractZipAsync(progressMessage, zipFile, dir, token);

                File.Delete(zipFile);
            }

            if (File.Exists(caffeModelFile) && File.Exists(prototxtFile))
            {
                return;
            }

            if (!File.Exists(caffeModelFile))
            {
                if (!File.Exists(zip1File))
                {
                    // Each volume gets a quarter of the parent progress; for example, volume 2
                    // reports within 0.25 to 0.5. A volume already on disk is skipped, and its
                    // quarter is never reported.
                    await DownloadFileAsync(progressMessage.GetChildProgress(0, 0.25), resources[zip1FileName], zip1File, token);
                }

                if (!File.Exists(zip2File))
                {
                    await DownloadFileAsync(progressMessage.GetChildProgress(0.25, 0.5), resources[zip2FileName], zip2File, token);
                }

                if (!File.Exists(zip3File))
                {
                    await DownloadFileAsync(progressMessage.GetChildProgress(0.5, 0.75), resources[zip3FileName], zip3File, token);
                }

                if (!File.Exists(zip4File))
                {
                    await DownloadFileAsync(progressMessage.GetChildProgress(0.75, 1), resources[zip4FileName], zip4File, token);
                }

                //分割ファイルの解凍
                await ExtractSplitZipAsync(progressMessage, sevenZipPath, zip1File, dir, token);

                foreach (var item in zipFiles)
                {
                    File.Delete(item);
                }

                // The split extraction above leaves goturn.caffemodel.zip in dir, and this second
                // stage unpacks it.
                await ExtractZipAsync(progressMessage, zipFile, dir, token);

                File.Delete(zipFile);
            }

            if (!File.Exists(prototxtFile))
            {
                // Downloaded last, over the whole parent progress range, whether or not the
                // caffemodel steps ran.
                await DownloadFileAsync(progressMessage, resources[prototxtFileName], prototxtFile, token);
            }
        }
        catch (OperationCanceledException)
        {
            // Rethrown as is, so cancellation is not wrapped as an install failure by the next
            // catch.
            throw;
        }
        catch(Exception ex)
        {
            // モデルファイルが見つからない場合はダウンロード失敗
            throw new MotionTrackerManualInstallRequiredException(
                "Model files not found",
                resources
                .Select(x => new KeyValuePair<string, string>(Path.Combine(dir, x.Key), x.Value))
                .Where(x => !File.Exists(x.Key))
                .ToDictionary(x => x.Key, x => x.Value),
                ex);
        }
    }

    public override Tracker CreateTracker()
    {
        var dir = GetResourceDir();
        // The served OpenCvSharp's GOTURN parameters take no model paths: OpenCV opens its default
        // names (goturn.prototxt, goturn.caffemodel, the names used here) from the working folder.
        var current = Environment.CurrentDirectory;
        Environment.CurrentDirectory = dir;
        // Environment.CurrentDirectory is process-wide, and the finally restores the previous
        // value whether Create succeeds or throws.
        try
        {
            return OpenCvSharp.TrackerGOTURN.Create(new OpenCvSharp.TrackerGOTURN.Params());
        }
        finally
        {
            Environment.CurrentDirectory = current;
        }
    }

    private static string GetResourceDir() => Path.Combine(AppDirectories.UserDirectory, "resources", "opencv", "goturn");
}

public class MotionTrackerDaSiamRPNAlgorithm : MotionTrackerAlgorithmBase
{
    private const string modelFileName = "dasiamrpn_model.onnx";
    private const string kernelCls1FileName = "dasiamrpn_kernel_cls1.onnx";
    private const string kernelR1FileName = "dasiamrpn_kernel_r1.onnx";

    private readonly Dictionary<string, string> resources = new()
    {
        [modelFileName] = "https://www.dropbox.com/s/rr1lk9355vzolqv/dasiamrpn_model.onnx?dl=1",
        [kernelCls1FileName] = "https://www.dropbox.com/s/qvmtszx5h339a0w/dasiamrpn_kernel_cls1.onnx?dl=1",
        [kernelR1FileName] = "https://www.dropbox.com/s/999cqx5zrfi7w4p/dasiamrpn_kernel_r1.onnx?dl=1",
    };

    public override string Name => "DaSiamRPN";

    /// <summary>
    /// Downloads only the files absent from disk, each within a third of the progress range; for
    /// example, the cls1 kernel reports from 1/3 to 2/3.
    /// </summary>
    public async override Task DownloadAsync(ProgressMessage progressMessage, CancellationToken token)
    {
        var dir = GetResourceDir();

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        try
        {
            var modelFile = Path.Combine(dir, modelFileName);
            var kernelCls1File = Path.Combine(dir, kernelCls1FileName);
            var kernelR1File = Path.Combine(dir, kernelR1FileName);

            if (File.Exists(modelFile) && File.Exists(kernelCls1File) && File.Exists(kernelR1File))
            {
                return;
            }

            if (!File.Exists(modelFile))
            {
                await DownloadFileAsync(progressMessage.GetChildProgress(0, 1.0/3), resources[modelFileName], modelFile, token);
            }

            if (!File.Exists(kernelCls1File))
            {
                await DownloadFileAsync(progressMessage.GetChildProgress(1.0 / 3, 2.0 / 3), resources[kernelCls1FileName], kernelCls1File, token);
            }

            if (!File.Exists(kernelR1File))
            {
                await DownloadFileAsync(progressMessage.GetChildProgress(2.0 / 3, 1), resources[kernelR1FileName], kernelR1File, token);
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // モデルファイルが見つからない場合はダウンロード失敗
            throw new MotionTrackerManualInstallRequiredException(
                "Model files not found",
                resources
                .Select(x => new KeyValuePair<string, string>(Path.Combine(dir, x.Key), x.Value))
                .Where(x => !File.Exists(x.Key))
                .ToDictionary(x => x.Key, x => x.Value),
                ex);
        }
    }

    public override Tracker CreateTracker()
    {
        var dir = GetResourceDir();

        var modelFile = Path.Combine(dir, modelFileName);
        var kernelCls1File = Path.Combine(dir, kernelCls1FileName);
        var kernelR1File = Path.Combine(dir, kernelR1FileName);

        // Passes absolute paths into the folder that DownloadAsync fills, so DownloadAsync must
        // have completed before this is called.
        return OpenCvSharp.TrackerDaSiamRPN.Create(new OpenCvSharp.TrackerDaSiamRPN.Params()
        {
            Model = modelFile,
            KernelCls1 = kernelCls1File,
            KernelR1 = kernelR1File,
        });
    }

    private static string GetResourceDir() => Path.Combine(AppDirectories.UserDirectory, "resources", "opencv", "dasiamrpn");
}

public class MotionTrackerNanoAlgorithm : MotionTrackerAlgorithmBase
{
    private const string backboneFileName = "backbone.onnx";
    private const string neckheadFileName = "neckhead.onnx";

    private readonly Dictionary<string, string> resources = new()
    {
        [backboneFileName] = "https://downloads.example/SiamTrackers/NanoTrack/models/nanotrackv2/nanotrack_backbone_sim.onnx",
        [neckheadFileName] = "https://downloads.example/SiamTrackers/NanoTrack/models/nanotrackv2/nanotrack_head_sim.onnx",
    };

    public override string Name => "Nano";

    /// <summary>
    /// Unlike the other downloaders, the path setup and the existence check sit outside the try, so
    /// only errors from the downloads themselves are wrapped.
    /// </summary>
    public async override Task DownloadAsync(ProgressMessage progressMessage, CancellationToken token)
    {
        var dir = GetResourceDir();

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        var backboneFile = Path.Combine(dir, backboneFileName);
        var neckheadFile = Path.Combine(dir, neckheadFileName);

        if (File.Exists(backboneFile) && File.Exists(neckheadFile))
        {
            return;
        }

        try
        {
            if (!File.Exists(backboneFile))
            {
                // The backbone takes the first half of the progress range and the neck-head the
                // second.
                await DownloadFileAsync(progressMessage.GetChildProgress(0, 0.5), resources[backboneFileName] , backboneFile, token);
            }

            if (!File.Exists(neckheadFile))
            {
                await DownloadFileAsync(progressMessage.GetChildProgress(0.5, 1), resources[neckheadFileName], neckheadFile, token);
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // モデルファイルが見つからない場合はダウンロード失敗
            throw new MotionTrackerManualInstallRequiredException(
                "Model files not found",
                resources
                .Select(x => new KeyValuePair<string, string>(Path.Combine(dir, x.Key), x.Value))
                .Where(x => !File.Exists(x.Key))
                .ToDictionary(x => x.Key, x => x.Value),
                ex);
        }
    }

    private static string GetResourceDir() => Path.Combine(AppDirectories.UserDirectory, "resources", "opencv", "nano");

    public override Tracker CreateTracker()
    {
        var dir = GetResourceDir();

        var backboneFile = Path.Combine(dir, backboneFileName);
        var neckheadFile = Path.Combine(dir, neckheadFileName);

        // backbone.onnx and neckhead.onnx are the local names chosen here; they differ from the
        // file names at the download source.
        return OpenCvSharp.TrackerNano.Create(new OpenCvSharp.TrackerNano.Params()
        {
            Backbone = backboneFile,
            NeckHead = neckheadFile,
        });
    }
}

public class MotionTrackerVitAlgorithm : MotionTrackerAlgorithmBase
{
    private const string modelFileName = "vitTracker.onnx";

    private readonly Dictionary<string, string> resources = new()
    {
        [modelFileName] = "https://github.com/opencv/opencv_extra/blob/4.x/testdata/dnn/onnx/models/vitTracker.onnx?raw=true",
    };

    public override string Name => "Vit";

    /// <summary>
    /// There is a single model file, so its download gets the whole progress range.
    /// </summary>
    public async override Task DownloadAsync(ProgressMessage progressMessage, CancellationToken token)
    {
        var dir = GetResourceDir();

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        try
        {
            var modelFile = Path.Combine(dir, modelFileName);

            if (File.Exists(modelFile))
            {
                return;
            }

            await DownloadFileAsync(progressMessage, resources[modelFileName], modelFile, token);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // The missing-file map here has at most one entry, the model path.
            throw new MotionTrackerManualInstallRequiredException(
                "Model files not found",
                resources
                .Select(x => new KeyValuePair<string, string>(Path.Combine(dir, x.Key), x.Value))
                .Where(x => !File.Exists(x.Key))
                .ToDictionary(x => x.Key, x => x.Value),
                ex);
        }
    }

    public override Tracker CreateTracker()
    {
        var dir = GetResourceDir();
        var modelFile = Path.Combine(dir, modelFileName);
        return OpenCvSharp.TrackerVit.Create(new OpenCvSharp.TrackerVit.Params()
        {
            Net = modelFile,
        });
    }

    private static string GetResourceDir() => Path.Combine(AppDirectories.UserDirectory, "resources", "opencv", "vit");
}

/// <summary>
/// Carries each required file that was not on disk when the download failed, as its absolute local
/// path mapped to its source URL, together with the original exception.
/// </summary>
class MotionTrackerManualInstallRequiredException : Exception
{
    public MotionTrackerManualInstallRequiredException(string message, Dictionary<string, string> filePathAndDownloadUrls, Exception? innerException = null)
    : base(message, innerException)
    {
        FilePathAndDownloadUrls = filePathAndDownloadUrls;
    }

    public Dictionary<string, string> FilePathAndDownloadUrls { get; }
}
