using System.Runtime.InteropServices;

namespace SpeechLib;

/// <summary>
/// COM interop view of the SAPI voice (SpVoice) as SAPICom uses it; the calls go through IDispatch, so the
/// dispatch ids must match the SAPI type library.
/// </summary>
[ComImport]
[Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface ISpeechVoice
{
	[DispId(2)]
	SpObjectToken Voice { get; set; }

	[DispId(4)]
	ISpeechBaseStream AudioOutputStream { get; set; }

	[DispId(5)]
	int Rate { get; set; }

	[DispId(6)]
	int Volume { get; set; }

	[DispId(12)]
	int Speak([In][MarshalAs(UnmanagedType.BStr)] string Text, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);

	[DispId(14)]
	void Pause();

	[DispId(17)]
	ISpeechObjectTokens GetVoices([In][MarshalAs(UnmanagedType.BStr)] string RequiredAttributes = "", [In][MarshalAs(UnmanagedType.BStr)] string OptionalAttributes = "");
}

[ComImport]
[Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
[CoClass(typeof(SpVoiceClass))]
public interface SpVoice : ISpeechVoice
{
}

[ComImport]
[Guid("96749377-3391-11D2-9EE3-00C04F797396")]
[ClassInterface(ClassInterfaceType.None)]
public class SpVoiceClass
{
}

[ComImport]
[Guid("C74A3ADC-B727-4500-A84A-B526721C8B8C")]
public interface SpObjectToken : ISpeechObjectToken
{
}

/// <summary>
/// The stream SAPI writes its audio to; SpFileStream is one.
/// </summary>
[ComImport]
[Guid("6450336F-7D49-4CED-8097-49D6DEE37294")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface ISpeechBaseStream
{
}

[ComImport]
[Guid("AF67F125-AB39-4E93-B4A2-CC2E66E182A7")]
[CoClass(typeof(SpFileStreamClass))]
public interface SpFileStream : ISpeechFileStream
{
}

[ComImport]
[Guid("947812B3-2AE1-4644-BA86-9E90DED7EC91")]
[ClassInterface(ClassInterfaceType.None)]
public class SpFileStreamClass
{
}

public enum SpeechStreamFileMode
{
	SSFMOpenForRead = 0,
	SSFMCreateForWrite = 3,
}

public enum SpeechVoiceSpeakFlags
{
	SVSFDefault = 0,
}
