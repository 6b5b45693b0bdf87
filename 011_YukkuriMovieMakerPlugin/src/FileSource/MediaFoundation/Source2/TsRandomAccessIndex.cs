/*
 * Holds only the path, duration, detected stride and the video PID once found, and each lookup
 * opens the file again with shared read access. ScanForKeyFrame walks a read buffer one stride at
 * a time and passes each packet to ParseVideoPesPts. ParseVideoPesPts returns a PTS only when the
 * packet starts a video PES on the chosen PID, and takes the random-access flag from that same
 * packet's adaptation field. Any I/O error ends a lookup with false, or makes detection return
 * null.
 */
namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.Source2
{
    /// <summary>
    /// TS ファイルの PES ヘッダーから映像の PTS とランダムアクセス標識を読み取り、
    /// 指定時刻以前のキーフレームを探すためのインデックス。<para/>
    /// 目標時刻に対応するファイル位置を再生時間との比から推定し、その手前の窓を前方に走査する。
    /// 見つからなければ窓を倍に広げて走査し直す。TS でない場合は <c>TryCreate</c> が null を返す。
    /// </summary>
    internal sealed class TsRandomAccessIndex
    {
        private const byte SyncByte = 0x47;
        private const int TsPacketLength = 188;

        /// <summary>
        /// With the window doubling from 8 MiB up to 512 MiB, a lookup makes at most seven scans:
        /// 8, 16, 32, 64, 128, 256 and 512 MiB.
        /// </summary>
        private const long InitialWindowBytes = 8L * 1024 * 1024;
        private const long MaxWindowBytes = 512L * 1024 * 1024;
        /// <summary>
        /// A scan ends early only once it sees a PTS more than two seconds past the target, so a
        /// PTS just beyond the target does not stop the search.
        /// </summary>
        private static readonly long StopMarginTicks = TimeSpan.FromSeconds(2).Ticks;

        private readonly string path;
        private readonly long durationTicks;
        private readonly int stride;
        private int videoPid = -1;

        private TsRandomAccessIndex(string path, TimeSpan duration, int stride)
        {
            this.path = path;
            this.durationTicks = duration.Ticks;
            this.stride = stride;
        }

        /// <summary>
        /// ファイル先頭のデータからパケット長 (188/192/204) を判定し、TS として認識できればインデックスを作成する。
        /// 認識できない場合や読み込めない場合は null を返す。
        /// </summary>
        public static TsRandomAccessIndex? TryCreate(string path, TimeSpan duration)
        {
            try
            {
                using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                var header = new byte[64 * 1024];
                int read = fs.Read(header, 0, header.Length);
                // The strides are tried in this order. A stride is accepted at the first offset
                // within one stride where four bytes, each a stride apart, all hold the sync byte.
                foreach (var candidateStride in new[] { TsPacketLength, 192, 204 })
                {
                    // This limit keeps offset + 3 × stride inside the bytes read. With 65536 bytes
                    // and stride 188 it is min(188, 64971) = 188, and a read of at most three
                    // strides gives a negative limit and no match.
                    int maxOffset = Math.Min(candidateStride, read - candidateStride * 3 - 1);
                    for (int offset = 0; offset <= maxOffset; offset++)
                    {
                        if (header[offset] == SyncByte
                            && header[offset + candidateStride] == SyncByte
                            && header[offset + candidateStride * 2] == SyncByte
                            && header[offset + candidateStride * 3] == SyncByte)
                        {
                            return new TsRandomAccessIndex(path, duration, candidateStride);
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// <paramref name="target"/> 以下で最大の PTS を持つキーフレームを探す。見つからなければ false。
        /// </summary>
        public bool TryFindKeyFrameAtOrBefore(TimeSpan target, out TimeSpan keyFrame)
        {
            keyFrame = default;
            try
            {
                using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                long length = fs.Length;
                if (length < stride)
                {
                    return false;
                }

                // 目標時刻に対応するファイル位置を再生時間との比から推定する
                long tailStart = durationTicks <= 0
                    ? 0
                    : (long)(length * ((double)target.Ticks / durationTicks));
                tailStart = Math.Clamp(tailStart, 0, length);

                // Example: a 1,000,000,000-byte file lasting 60 s with a 30 s target estimates
                // byte 500,000,000, so the first scan starts at 491,611,392.
                long window = InitialWindowBytes;
                while (true)
                {
                    long start = Math.Max(0, tailStart - window);
                    if (ScanForKeyFrame(fs, start, target.Ticks, out long keyTicks))
                    {
                        keyFrame = TimeSpan.FromTicks(keyTicks);
                        return true;
                    }

                    // Stops once a scan already began at the start of the file, or once the
                    // largest window has been tried.
                    if (start == 0 || window >= MaxWindowBytes)
                    {
                        return false;
                    }

                    window *= 2;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads from start to the end of the file in chunks of 4096 strides. It keeps in keyTicks
        /// the largest random-access PTS that is not above the target, with −1 meaning none found.
        /// </summary>
        private bool ScanForKeyFrame(FileStream fs, long start, long targetTicks, out long keyTicks)
        {
            keyTicks = -1;
            fs.Position = start;
            var buffer = new byte[stride * 4096];
            int filled = 0;
            bool synced = false;

            while (true)
            {
                int read = fs.Read(buffer, filled, buffer.Length - filled);
                if (read <= 0)
                {
                    break;
                }

                int end = filled + read;
                int offset = 0;
                if (!synced)
                {
                    offset = -1;
                    // Syncing needs three sync bytes one stride apart. If a chunk holds none, its
                    // bytes are dropped and the next chunk is searched.
                    for (int candidate = 0; candidate + stride * 2 < end; candidate++)
                    {
                        if (buffer[candidate] == SyncByte
                            && buffer[candidate + stride] == SyncByte
                            && buffer[candidate + stride * 2] == SyncByte)
                        {
                            offset = candidate;
                            break;
                        }
                    }

                    if (offset < 0)
                    {
                        filled = 0;
                        continue;
                    }

                    synced = true;
                }

                // p walks packet starts. A non-sync byte where a packet should begin clears
                // synced, and the rest of the buffer is discarded before resyncing on the next
                // read.
                int p = offset;
                while (p + TsPacketLength <= end)
                {
                    if (buffer[p] != SyncByte)
                    {
                        synced = false;
                        break;
                    }

                    if (ParseVideoPesPts(buffer, p, out bool rai, out long ptsTicks))
                    {
                        if (rai && ptsTicks <= targetTicks)
                        {
                            keyTicks = Math.Max(keyTicks, ptsTicks);
                        }

                        // 目標から十分離れた後のフレームは追わない
                        if (ptsTicks > targetTicks + StopMarginTicks)
                        {
                            return keyTicks >= 0;
                        }
                    }

                    p += stride;
                }

                if (!synced)
                {
                    filled = 0;
                    continue;
                }

                int remaining = end - p;
                if (remaining < 0)
                {
                    // The next packet starts past the data read so far; skip the gap in the file.
                    fs.Position -= remaining;
                    remaining = 0;
                }
                else if (remaining > 0)
                {
                    Array.Copy(buffer, p, buffer, 0, remaining);
                }

                filled = remaining;
            }

            return keyTicks >= 0;
        }

        private bool ParseVideoPesPts(byte[] buffer, int p, out bool rai, out long ptsTicks)
        {
            rai = false;
            ptsTicks = 0;
            // Only packets with payload_unit_start_indicator set can begin a PES header.
            if ((buffer[p + 1] & 0x40) == 0)
            {
                return false;
            }

            int pid = ((buffer[p + 1] & 0x1F) << 8) | buffer[p + 2];
            int adaptationFieldControl = (buffer[p + 3] >> 4) & 0x3;
            int payloadStart = p + 4;
            // When an adaptation field is present, random_access_indicator is read from its flags
            // byte if the field has any length, and the payload begins after the field.
            if ((adaptationFieldControl & 0x2) != 0)
            {
                int adaptationLength = buffer[p + 4];
                if (adaptationLength > 0)
                {
                    rai = (buffer[p + 5] & 0x40) != 0;
                }

                payloadStart = p + 5 + adaptationLength;
            }

            if ((adaptationFieldControl & 0x1) == 0)
            {
                return false;
            }

            // Needs 14 payload bytes: the start code, the PES header up to its length byte, and
            // the five PTS bytes, all within 188 bytes of the sync byte.
            if (payloadStart + 14 > p + TsPacketLength)
            {
                return false;
            }

            if (buffer[payloadStart] != 0x00
                || buffer[payloadStart + 1] != 0x00
                || buffer[payloadStart + 2] != 0x01)
            {
                return false;
            }

            byte streamId = buffer[payloadStart + 3];
            // Stream ids 0xE0–0xEF are MPEG video streams, so audio and other PES streams are
            // ignored.
            if (streamId < 0xE0 || streamId > 0xEF)
            {
                return false;
            }

            // 初めに見つけた映像 PID を固定する (録画中に PID が変わらないことを期待)。
            if (videoPid < 0)
            {
                videoPid = pid;
            }

            if (pid != videoPid)
            {
                return false;
            }

            // The top two bits of this flags byte are PTS_DTS_flags, and the high bit means a PTS
            // is present.
            int ptsFlags = (buffer[payloadStart + 7] >> 6) & 0x3;
            if ((ptsFlags & 0x2) == 0)
            {
                return false;
            }

            int ptsStart = payloadStart + 9;
            // Rebuilds the 33-bit PTS from five bytes holding 3, 8, 7, 8 and 7 bits, dropping the
            // marker bit in bytes 0, 2 and 4.
            long pts = (((long)buffer[ptsStart] >> 1) & 0x7) << 30;
            pts |= (long)buffer[ptsStart + 1] << 22;
            pts |= (((long)buffer[ptsStart + 2] >> 1) & 0x7F) << 15;
            pts |= (long)buffer[ptsStart + 3] << 7;
            pts |= ((long)buffer[ptsStart + 4] >> 1) & 0x7F;

            // 90kHz → TimeSpan相当の 10MHz に変換 (1tick = 100ns = 1e7/s)
            ptsTicks = pts * 1000 / 9;
            return true;
        }
    }
}
