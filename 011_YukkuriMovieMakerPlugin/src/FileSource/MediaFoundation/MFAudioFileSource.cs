/*
 * Decodes the audio of a media file through a Media Foundation source reader into interleaved
 * 32-bit float stereo at the file's own sample rate. CreateReader opens the source, picks an audio
 * stream and requests float output. Seek positions the reader and opens the first sample that
 * covers the requested time, and Read copies floats from that locked buffer, pulling the next
 * sample as each one runs out. The buffer, its locked pointer and bufferOffset (counted in floats,
 * not bytes) are shared by Read, Seek, OpenBuffer and ClearBuffer. Read fetches new samples only
 * once a buffer is open, so Seek has to run before Read yields anything.
 */
using System.Runtime.InteropServices;
using SharpGen.Runtime;
using SharpGen.Runtime.Win32;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;

public class MFAudioFileSource : IAudioFileSource
{
	private readonly string filePath;
	private readonly int audioTrackIndex;
	private int audioStreamIndex;

	private IMFMediaSource? source;
	private IMFSourceReader? reader;
	private IMFMediaBuffer? buffer;
	private int bufferOffset = 0;
	/// <summary>
	/// Once set, Read returns 0 until Seek clears it.
	/// </summary>
	private bool endofstream = false;
	private bool isSeek1SecAhead = false;
	/// <summary>
	/// Set by Read and cleared by CreateReader; Seek uses it to rebuild the reader once it has been
	/// read from.
	/// </summary>
	private bool isReading = false;

	public bool IsReadable { get; private set; }
	public int Hz { get; private set; }
	protected int Channel { get; } = 2;

	public TimeSpan Duration { get; private set; } = TimeSpan.Zero;

	public MFAudioFileSource(string filePath, int audioTrackIndex)
	{
		try
		{
			this.filePath = filePath;
			this.audioTrackIndex = audioTrackIndex;

			CreateReader();
		}
		catch
		{
			// Construction failures are swallowed, so IsReadable stays false and a later Seek ends
			// the stream because reader is null.
			source?.Dispose();
			source = null;
			reader?.Dispose();
			reader = null;
		}
	}

	private void CreateReader()
	{
		MediaFactory.MFStartup(false);

		// A missing file leaves reader null and IsReadable false without throwing.
		if (!File.Exists(filePath))
		{
			return;
		}

		if (string.Compare(Path.GetExtension(filePath), ".mts", true) == 0 || string.Compare(Path.GetExtension(filePath), ".ts", true) == 0 || string.Compare(Path.GetExtension(filePath), ".mp3", true) == 0)
		{
			//MPEG-3のフレームがシークフレームであることをシークの手掛かりとして使用しているため、シークが不正確になる
			isSeek1SecAhead = true;
		}

		using var sourceResolver = MediaFactory.MFCreateSourceResolver();
		source = sourceResolver.CreateObjectFromURL(
				filePath,
				SourceResolverFlags.MediaSource | SourceResolverFlags.ContentDoesNotHaveToMatchExtensionOrMimeType | SourceResolverFlags.EnableStorePlugins,
				null!);
		reader = MediaFactory.MFCreateSourceReaderFromMediaSource(source, null);
		SelectAudioTrack(audioTrackIndex);

		using var currentMediaType = reader.GetCurrentMediaType(audioStreamIndex);
		Hz = currentMediaType.Get(MediaTypeAttributeKeys.AudioSamplesPerSecond);

		using var audioMediaType = MediaFactory.MFCreateMediaType();
		audioMediaType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);
		audioMediaType.Set(MediaTypeAttributeKeys.Subtype, AudioFormatGuids.Float);
		audioMediaType.Set(MediaTypeAttributeKeys.AudioBitsPerSample, 32);
		audioMediaType.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, Hz);
		audioMediaType.Set(MediaTypeAttributeKeys.AudioNumChannels, Channel);
		// The reader is asked to decode into this float stereo format, so the output layout is
		// Channel channels at Hz whatever the file itself holds.
		reader.SetCurrentMediaType(audioStreamIndex, audioMediaType);

		try
		{
			// -1 addresses the media source itself, and the duration comes in 100-ns units that
			// match TimeSpan ticks; if it can't be read, 24 hours is used so Seek's past-the-end
			// check practically never trips.
			Duration = TimeSpan.FromTicks((long)(ulong)reader.GetPresentationAttribute(-1, PresentationDescriptionAttributeKeys.Duration).Value);
		}
		catch
		{
			Duration = TimeSpan.FromHours(24);
		}
		IsReadable = true;
		isReading = false;
	}
	private void SelectAudioTrack(int audioTrackIndex)
	{
		// -3 is Media Foundation's first-audio-stream selector. It is kept when audioTrackIndex is
		// 0 or below or when no matching audio stream is found; the -2 call below first deselects
		// every stream.
		audioStreamIndex = -3;
		reader!.SetStreamSelection(-2, false);
		var trackCount = 1;
		// Audio tracks are counted from 1 among audio streams only. For streams [video, audio,
		// audio] and audioTrackIndex 2, i=1 raises trackCount to 2 and i=2 is selected.
		if (audioTrackIndex > 0)
		{
			using var presentationDescriptor = source!.CreatePresentationDescriptor();
			// 指定したインデックスのストリームが所属するメディアタイプを取得
			var streamCount = presentationDescriptor.StreamDescriptorCount;
			for (var i = 0; i < streamCount; i++)
			{
				presentationDescriptor.GetStreamDescriptorByIndex(i, out var selected, out var streamDescriptor);

				using (streamDescriptor)
				{
					using var mediaTypeHandler = streamDescriptor.MediaTypeHandler;
					// 所属するメディアタイプが音声であれば
					using var currentMediaType = mediaTypeHandler.CurrentMediaType;
					if (currentMediaType.Get(MediaTypeAttributeKeys.MajorType) == MediaTypeGuids.Audio)
					{
						if (trackCount != audioTrackIndex)
						{
							trackCount++;
							continue;
						}

						audioStreamIndex = i;
						break;
					}
				}
			}
		}

		reader!.SetStreamSelection(audioStreamIndex, true);
	}

	#region IAudioFileSource

	public int Read(float[] destBuffer, int offset, int count)
	{
		if (endofstream)
			return 0;
		isReading = true;

		var readCount = 0;

		try
		{
			while (readCount < count)
			{
				// When bufferOffset*4 reaches CurrentLength the sample is used up and the next one
				// with non-zero duration is read; a null sample leaves buffer null, which ends the
				// stream below.
				if (buffer != null && buffer.CurrentLength <= bufferOffset * 4)
				{
					//バッファを初期化する
					ClearBuffer();
					while (true)
					{
						reader!.ReadSample(audioStreamIndex, 0, out var actualStreamIndex, out var flags, out var timeStamp, out var sample);
						using (sample)
						{
							if (sample is null)
								break;
							if (sample.SampleDuration == 0)
								continue;
							OpenBuffer(sample);
							break;
						}
					}
				}
				if (buffer is null)
				{
					endofstream = true;
					break;
				}

				// A negative offset means the sample starts after the seek target; those positions
				// count as read without writing destBuffer, which keeps whatever the caller had
				// there.
				if (bufferOffset < 0)
				{
					var len = Math.Min(-bufferOffset, count - readCount);
					bufferOffset += len;
					readCount += len;
				}
				else
				{
					var len = Math.Min(count - readCount, buffer.CurrentLength / 4 - bufferOffset);
					if (len > 0)
					{
						Marshal.Copy(IntPtr.Add(bufferPtr, bufferOffset * 4), destBuffer, offset + readCount, len);
						bufferOffset += len;
						readCount += len;
					}
				}
			}
		}
		catch (Exception ex) when ((uint)ex.HResult == 0x80070017U)
		{
			Log.Default.Write(Texts.AudioLoadingFailureMessage, ex);
			endofstream = true;
		}
		catch (Exception ex) when ((uint)ex.HResult == 0xC00D36CBU)
		{
			Log.Default.Write(Texts.AudioLoadingFailureMessage, ex);
			endofstream = true;
		}

		return readCount;
	}

	public void Seek(TimeSpan time)
	{
		ClearBuffer();
		endofstream = false;
		if (Duration < time)
		{
			endofstream = true;
			return;
		}

		// After a Read has run, the reader is rebuilt before seeking, which also resets isReading.
		if (isReading)
		{
			source?.Dispose();
			source = null;
			reader?.Dispose();
			reader = null;
			try
			{
				CreateReader();
			}
			catch
			{
				source?.Dispose();
				source = null;
				reader?.Dispose();
				reader = null;
			}
		}

		if (reader is null)
		{
			endofstream = true;
			return;
		}
		try
		{
			var position = time.Ticks;
			// For these formats the seek goes one second (10,000,000 ticks) earlier, and the loop
			// below then skips samples that end before the target.
			if (isSeek1SecAhead)
			{
				position = Math.Max(0, position - 10000000);
			}
			reader.SetCurrentPosition(Guid.Empty, new()
			{
				Value = position,
				ElementType = VariantElementType.Long,
			});
		}
		catch (SharpGenException ex) when (ex.HResult == unchecked((int)0xC00D36B2)) { }
		catch (SharpGenException ex) when ((uint)ex.HResult == 0xC00D36E5U || (uint)ex.HResult == 0xC00D3E84U)
		{
			Log.Default.Write(Texts.AudioSeekFailureMessage, ex);
			endofstream = true;
			return;
		}
		catch (Exception ex) when ((uint)ex.HResult == 0x80070017U)
		{
			Log.Default.Write(Texts.AudioLoadingFailureMessage, ex);
			endofstream = true;
			return;
		}
		catch (Exception ex) when ((uint)ex.HResult == 0xC00D36CBU)
		{
			Log.Default.Write(Texts.AudioLoadingFailureMessage, ex);
			endofstream = true;
			return;
		}

		while (true)
		{
			reader!.ReadSample(audioStreamIndex, 0, out var actualStreamIndex, out var flags, out var sampleTime, out var sample);
			using (sample)
			{
				if (sample is null)
				{
					endofstream = true;
					break;
				}

				if (sample.SampleDuration == 0)
					continue;
				if (sample.SampleTime + sample.SampleDuration <= time.Ticks)
				{
					continue;
				}
				OpenBuffer(sample);
				// Offset from the sample start to the target, in floats. At 48000 Hz, a time of
				// 1.0 s gives 96000 and a sample at 0.99 s gives 95040, so reading starts 960
				// floats (480 frames) in; a sample that starts after the target gives a negative
				// offset, which Read pads.
				bufferOffset = (int)(TimeToPosition(time) - TimeToPosition(sample.SampleTime));
			}
			break;
		}
	}
	#endregion IAudioFileSource

	private nint bufferPtr = nint.Zero;
	/// <summary>
	/// The buffer stays locked, with its pointer in bufferPtr, until ClearBuffer, so Read can copy
	/// straight from it.
	/// </summary>
	private void OpenBuffer(IMFSample sample)
	{
		buffer = sample.ConvertToContiguousBuffer();
		buffer.Lock(out bufferPtr, out var _, out var _);
		bufferOffset = 0;
	}
	private void ClearBuffer()
	{
		if (buffer is not null)
		{
			buffer.Unlock();
			buffer.Dispose();
			buffer = null;
			bufferPtr = nint.Zero;
		}
	}

	protected long TimeToPosition(TimeSpan time)
	{
		return TimeToPosition(time.Ticks);
	}
	protected long TimeToPosition(long time)
	{
		// Integer division truncates to whole frames before multiplying by Channel, so the result
		// is always a multiple of the channel count; for example, 0.5 s at 44100 Hz is 22050
		// frames, or 44100 floats.
		return time * Hz / 10_000_000 * Channel;
	}

	protected TimeSpan PositionToTime(long position)
	{
		// Inverse of TimeToPosition, truncated to whole ticks.
		return TimeSpan.FromTicks(position * 10_000_000 / Channel / Hz);
	}
	#region IDisposable
	private bool disposedValue;
	protected virtual void Dispose(bool disposing)
	{
		if (!disposedValue)
		{
			if (disposing)
			{
				// Unlocks and releases the current buffer before the reader and source that
				// produced it.
				ClearBuffer();
				source?.Dispose();
				source = null!;
				reader?.Dispose();
				reader = null!;
			}
			disposedValue = true;
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
	#endregion IDisposable
}
