/*
 * Declares two internal enums: one picks a pitch, the other a wave shape. Each pitch member stores
 * its frequency as its integer value, equal to 1000 times the equal-tempered frequency in hertz of
 * the named note, rounded. A cast to int therefore yields that number directly. Custom, which is
 * 0, and Bleep sit outside that scheme. Every member gets a localized name and description from
 * Texts resource keys through DisplayAttribute.
 */
using NAudio.Dsp;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio;

/// <summary>
/// Top-level with no access modifier, so it is internal. Values are explicit and not consecutive,
/// so only Custom gets an implicit number. The largest value, C8 at 4186009, fits in int with a
/// wide margin. Changing any value changes what a cast to int returns for that member.
/// </summary>
enum AcousticWaveTone
{
	/// <summary>
	/// It is first and has no initializer, so its value is 0 and it is default(AcousticWaveTone).
	/// Order -2 here and -1 on Bleep are the only Order values set in the enum, so a list sorted by
	/// Order puts Custom before Bleep.
	/// </summary>
	[Display(Name = nameof(Texts.ToneCustomName), Description = nameof(Texts.ToneCustomDesc), ResourceType = typeof(Texts), Order = -2)]
	Custom,
	/// <summary>
	/// 1000 * 1000 is 1000000, which falls between B5 (987767) and C6 (1046502). By value, Bleep
	/// lies inside the note range even though it is declared and ordered apart from the notes.
	/// </summary>
	[Display(Name = nameof(Texts.ToneBleepName), Description = nameof(Texts.ToneBleepDesc), ResourceType = typeof(Texts), Order = -1)]
	Bleep = 1000 * 1000,
	/// <summary>
	/// The lowest note value: 27500 is 27.5 Hz times 1000. From here the members advance one
	/// equal-tempered step per entry, each about 1.0595 times the one before; for example, AS0
	/// 29135 / A0 27500 ≈ 1.0595.
	/// </summary>
	[Display(Name = nameof(Texts.ToneA0Name), Description = nameof(Texts.ToneA0Desc), ResourceType = typeof(Texts))]
	A0 = 27500,
	[Display(Name = nameof(Texts.ToneAS0Name), Description = nameof(Texts.ToneAS0Desc), ResourceType = typeof(Texts))]
	AS0 = 29135,
	[Display(Name = nameof(Texts.ToneB0Name), Description = nameof(Texts.ToneB0Desc), ResourceType = typeof(Texts))]
	B0 = 30868,
	/// <summary>
	/// The number in the names rises at C, not at A. B0 (30868) is followed by C1 (32703), and
	/// 32703 / 30868 ≈ 1.0594 is the same step ratio again.
	/// </summary>
	[Display(Name = nameof(Texts.ToneC1Name), Description = nameof(Texts.ToneC1Desc), ResourceType = typeof(Texts))]
	C1 = 32703,
	[Display(Name = nameof(Texts.ToneCS1Name), Description = nameof(Texts.ToneCS1Desc), ResourceType = typeof(Texts))]
	CS1 = 34648,
	[Display(Name = nameof(Texts.ToneD1Name), Description = nameof(Texts.ToneD1Desc), ResourceType = typeof(Texts))]
	D1 = 36708,
	[Display(Name = nameof(Texts.ToneDS1Name), Description = nameof(Texts.ToneDS1Desc), ResourceType = typeof(Texts))]
	DS1 = 38891,
	[Display(Name = nameof(Texts.ToneE1Name), Description = nameof(Texts.ToneE1Desc), ResourceType = typeof(Texts))]
	E1 = 41203,
	[Display(Name = nameof(Texts.ToneF1Name), Description = nameof(Texts.ToneF1Desc), ResourceType = typeof(Texts))]
	F1 = 43654,
	[Display(Name = nameof(Texts.ToneFS1Name), Description = nameof(Texts.ToneFS1Desc), ResourceType = typeof(Texts))]
	FS1 = 46249,
	[Display(Name = nameof(Texts.ToneG1Name), Description = nameof(Texts.ToneG1Desc), ResourceType = typeof(Texts))]
	G1 = 48999,
	[Display(Name = nameof(Texts.ToneGS1Name), Description = nameof(Texts.ToneGS1Desc), ResourceType = typeof(Texts))]
	GS1 = 51913,
	/// <summary>
	/// Twelve steps after A0, A1 is 55000, exactly twice A0's 27500. Each A member doubles the
	/// previous A (110000, 220000, 440000 and on up), which gives a quick check for a mistyped
	/// value.
	/// </summary>
	[Display(Name = nameof(Texts.ToneA1Name), Description = nameof(Texts.ToneA1Desc), ResourceType = typeof(Texts))]
	A1 = 55000,
	[Display(Name = nameof(Texts.ToneAS1Name), Description = nameof(Texts.ToneAS1Desc), ResourceType = typeof(Texts))]
	AS1 = 58270,
	[Display(Name = nameof(Texts.ToneB1Name), Description = nameof(Texts.ToneB1Desc), ResourceType = typeof(Texts))]
	B1 = 61735,
	[Display(Name = nameof(Texts.ToneC2Name), Description = nameof(Texts.ToneC2Desc), ResourceType = typeof(Texts))]
	C2 = 65406,
	[Display(Name = nameof(Texts.ToneCS2Name), Description = nameof(Texts.ToneCS2Desc), ResourceType = typeof(Texts))]
	CS2 = 69296,
	[Display(Name = nameof(Texts.ToneD2Name), Description = nameof(Texts.ToneD2Desc), ResourceType = typeof(Texts))]
	D2 = 73416,
	[Display(Name = nameof(Texts.ToneDS2Name), Description = nameof(Texts.ToneDS2Desc), ResourceType = typeof(Texts))]
	DS2 = 77782,
	[Display(Name = nameof(Texts.ToneE2Name), Description = nameof(Texts.ToneE2Desc), ResourceType = typeof(Texts))]
	E2 = 82407,
	[Display(Name = nameof(Texts.ToneF2Name), Description = nameof(Texts.ToneF2Desc), ResourceType = typeof(Texts))]
	F2 = 87307,
	[Display(Name = nameof(Texts.ToneFS2Name), Description = nameof(Texts.ToneFS2Desc), ResourceType = typeof(Texts))]
	FS2 = 92499,
	[Display(Name = nameof(Texts.ToneG2Name), Description = nameof(Texts.ToneG2Desc), ResourceType = typeof(Texts))]
	G2 = 97999,
	[Display(Name = nameof(Texts.ToneGS2Name), Description = nameof(Texts.ToneGS2Desc), ResourceType = typeof(Texts))]
	GS2 = 103826,
	[Display(Name = nameof(Texts.ToneA2Name), Description = nameof(Texts.ToneA2Desc), ResourceType = typeof(Texts))]
	A2 = 110000,
	[Display(Name = nameof(Texts.ToneAS2Name), Description = nameof(Texts.ToneAS2Desc), ResourceType = typeof(Texts))]
	AS2 = 116541,
	[Display(Name = nameof(Texts.ToneB2Name), Description = nameof(Texts.ToneB2Desc), ResourceType = typeof(Texts))]
	B2 = 123471,
	[Display(Name = nameof(Texts.ToneC3Name), Description = nameof(Texts.ToneC3Desc), ResourceType = typeof(Texts))]
	C3 = 130813,
	[Display(Name = nameof(Texts.ToneCS3Name), Description = nameof(Texts.ToneCS3Desc), ResourceType = typeof(Texts))]
	CS3 = 138591,
	[Display(Name = nameof(Texts.ToneD3Name), Description = nameof(Texts.ToneD3Desc), ResourceType = typeof(Texts))]
	D3 = 146832,
	[Display(Name = nameof(Texts.ToneDS3Name), Description = nameof(Texts.ToneDS3Desc), ResourceType = typeof(Texts))]
	DS3 = 155563,
	[Display(Name = nameof(Texts.ToneE3Name), Description = nameof(Texts.ToneE3Desc), ResourceType = typeof(Texts))]
	E3 = 164814,
	[Display(Name = nameof(Texts.ToneF3Name), Description = nameof(Texts.ToneF3Desc), ResourceType = typeof(Texts))]
	F3 = 174614,
	[Display(Name = nameof(Texts.ToneFS3Name), Description = nameof(Texts.ToneFS3Desc), ResourceType = typeof(Texts))]
	FS3 = 184997,
	[Display(Name = nameof(Texts.ToneG3Name), Description = nameof(Texts.ToneG3Desc), ResourceType = typeof(Texts))]
	G3 = 195998,
	[Display(Name = nameof(Texts.ToneGS3Name), Description = nameof(Texts.ToneGS3Desc), ResourceType = typeof(Texts))]
	GS3 = 207652,
	[Display(Name = nameof(Texts.ToneA3Name), Description = nameof(Texts.ToneA3Desc), ResourceType = typeof(Texts))]
	A3 = 220000,
	[Display(Name = nameof(Texts.ToneAS3Name), Description = nameof(Texts.ToneAS3Desc), ResourceType = typeof(Texts))]
	AS3 = 233082,
	[Display(Name = nameof(Texts.ToneB3Name), Description = nameof(Texts.ToneB3Desc), ResourceType = typeof(Texts))]
	B3 = 246942,
	/// <summary>
	/// 261626 comes from 261.6256 Hz times 1000, rounded to the nearest integer. Values with a
	/// fractional part are rounded the same way; for example, G1 is 48999 from 48.9994 Hz.
	/// </summary>
	[Display(Name = nameof(Texts.ToneC4Name), Description = nameof(Texts.ToneC4Desc), ResourceType = typeof(Texts))]
	C4 = 261626,
	[Display(Name = nameof(Texts.ToneCS4Name), Description = nameof(Texts.ToneCS4Desc), ResourceType = typeof(Texts))]
	CS4 = 277183,
	[Display(Name = nameof(Texts.ToneD4Name), Description = nameof(Texts.ToneD4Desc), ResourceType = typeof(Texts))]
	D4 = 293665,
	[Display(Name = nameof(Texts.ToneDS4Name), Description = nameof(Texts.ToneDS4Desc), ResourceType = typeof(Texts))]
	DS4 = 311127,
	[Display(Name = nameof(Texts.ToneE4Name), Description = nameof(Texts.ToneE4Desc), ResourceType = typeof(Texts))]
	E4 = 329628,
	[Display(Name = nameof(Texts.ToneF4Name), Description = nameof(Texts.ToneF4Desc), ResourceType = typeof(Texts))]
	F4 = 349228,
	[Display(Name = nameof(Texts.ToneFS4Name), Description = nameof(Texts.ToneFS4Desc), ResourceType = typeof(Texts))]
	FS4 = 369994,
	[Display(Name = nameof(Texts.ToneG4Name), Description = nameof(Texts.ToneG4Desc), ResourceType = typeof(Texts))]
	G4 = 391995,
	[Display(Name = nameof(Texts.ToneGS4Name), Description = nameof(Texts.ToneGS4Desc), ResourceType = typeof(Texts))]
	GS4 = 415305,
	/// <summary>
	/// 440000 is 440 Hz times 1000. AS4 466164 / 440000 ≈ 1.059464, the twelfth root of two, and
	/// twelve such steps reach A5 at 880000.
	/// </summary>
	[Display(Name = nameof(Texts.ToneA4Name), Description = nameof(Texts.ToneA4Desc), ResourceType = typeof(Texts))]
	A4 = 440000,
	[Display(Name = nameof(Texts.ToneAS4Name), Description = nameof(Texts.ToneAS4Desc), ResourceType = typeof(Texts))]
	AS4 = 466164,
	[Display(Name = nameof(Texts.ToneB4Name), Description = nameof(Texts.ToneB4Desc), ResourceType = typeof(Texts))]
	B4 = 493883,
	/// <summary>
	/// 523251 is one less than twice C4's 261626, because each value is rounded on its own:
	/// 261.6256 Hz and 523.2511 Hz round to 261626 and 523251. Doubling a rounded value does not
	/// always reproduce the next octave.
	/// </summary>
	[Display(Name = nameof(Texts.ToneC5Name), Description = nameof(Texts.ToneC5Desc), ResourceType = typeof(Texts))]
	C5 = 523251,
	[Display(Name = nameof(Texts.ToneCS5Name), Description = nameof(Texts.ToneCS5Desc), ResourceType = typeof(Texts))]
	CS5 = 554365,
	[Display(Name = nameof(Texts.ToneD5Name), Description = nameof(Texts.ToneD5Desc), ResourceType = typeof(Texts))]
	D5 = 587330,
	[Display(Name = nameof(Texts.ToneDS5Name), Description = nameof(Texts.ToneDS5Desc), ResourceType = typeof(Texts))]
	DS5 = 622254,
	[Display(Name = nameof(Texts.ToneE5Name), Description = nameof(Texts.ToneE5Desc), ResourceType = typeof(Texts))]
	E5 = 659255,
	[Display(Name = nameof(Texts.ToneF5Name), Description = nameof(Texts.ToneF5Desc), ResourceType = typeof(Texts))]
	F5 = 698456,
	[Display(Name = nameof(Texts.ToneFS5Name), Description = nameof(Texts.ToneFS5Desc), ResourceType = typeof(Texts))]
	FS5 = 739989,
	[Display(Name = nameof(Texts.ToneG5Name), Description = nameof(Texts.ToneG5Desc), ResourceType = typeof(Texts))]
	G5 = 783991,
	[Display(Name = nameof(Texts.ToneGS5Name), Description = nameof(Texts.ToneGS5Desc), ResourceType = typeof(Texts))]
	GS5 = 830609,
	[Display(Name = nameof(Texts.ToneA5Name), Description = nameof(Texts.ToneA5Desc), ResourceType = typeof(Texts))]
	A5 = 880000,
	[Display(Name = nameof(Texts.ToneAS5Name), Description = nameof(Texts.ToneAS5Desc), ResourceType = typeof(Texts))]
	AS5 = 932328,
	[Display(Name = nameof(Texts.ToneB5Name), Description = nameof(Texts.ToneB5Desc), ResourceType = typeof(Texts))]
	B5 = 987767,
	/// <summary>
	/// The first note above Bleep's 1000000. Every member from C6 through C8 is larger than Bleep,
	/// and every member from A0 through B5 is smaller.
	/// </summary>
	[Display(Name = nameof(Texts.ToneC6Name), Description = nameof(Texts.ToneC6Desc), ResourceType = typeof(Texts))]
	C6 = 1046502,
	[Display(Name = nameof(Texts.ToneCS6Name), Description = nameof(Texts.ToneCS6Desc), ResourceType = typeof(Texts))]
	CS6 = 1108731,
	[Display(Name = nameof(Texts.ToneD6Name), Description = nameof(Texts.ToneD6Desc), ResourceType = typeof(Texts))]
	D6 = 1174659,
	[Display(Name = nameof(Texts.ToneDS6Name), Description = nameof(Texts.ToneDS6Desc), ResourceType = typeof(Texts))]
	DS6 = 1244508,
	[Display(Name = nameof(Texts.ToneE6Name), Description = nameof(Texts.ToneE6Desc), ResourceType = typeof(Texts))]
	E6 = 1318510,
	[Display(Name = nameof(Texts.ToneF6Name), Description = nameof(Texts.ToneF6Desc), ResourceType = typeof(Texts))]
	F6 = 1396913,
	[Display(Name = nameof(Texts.ToneFS6Name), Description = nameof(Texts.ToneFS6Desc), ResourceType = typeof(Texts))]
	FS6 = 1479978,
	[Display(Name = nameof(Texts.ToneG6Name), Description = nameof(Texts.ToneG6Desc), ResourceType = typeof(Texts))]
	G6 = 1567982,
	[Display(Name = nameof(Texts.ToneGS6Name), Description = nameof(Texts.ToneGS6Desc), ResourceType = typeof(Texts))]
	GS6 = 1661219,
	[Display(Name = nameof(Texts.ToneA6Name), Description = nameof(Texts.ToneA6Desc), ResourceType = typeof(Texts))]
	A6 = 1760000,
	[Display(Name = nameof(Texts.ToneAS6Name), Description = nameof(Texts.ToneAS6Desc), ResourceType = typeof(Texts))]
	AS6 = 1864655,
	[Display(Name = nameof(Texts.ToneB6Name), Description = nameof(Texts.ToneB6Desc), ResourceType = typeof(Texts))]
	B6 = 1975533,
	[Display(Name = nameof(Texts.ToneC7Name), Description = nameof(Texts.ToneC7Desc), ResourceType = typeof(Texts))]
	C7 = 2093005,
	[Display(Name = nameof(Texts.ToneCS7Name), Description = nameof(Texts.ToneCS7Desc), ResourceType = typeof(Texts))]
	CS7 = 2217461,
	[Display(Name = nameof(Texts.ToneD7Name), Description = nameof(Texts.ToneD7Desc), ResourceType = typeof(Texts))]
	D7 = 2349318,
	[Display(Name = nameof(Texts.ToneDS7Name), Description = nameof(Texts.ToneDS7Desc), ResourceType = typeof(Texts))]
	DS7 = 2489016,
	[Display(Name = nameof(Texts.ToneE7Name), Description = nameof(Texts.ToneE7Desc), ResourceType = typeof(Texts))]
	E7 = 2637020,
	[Display(Name = nameof(Texts.ToneF7Name), Description = nameof(Texts.ToneF7Desc), ResourceType = typeof(Texts))]
	F7 = 2793826,
	[Display(Name = nameof(Texts.ToneFS7Name), Description = nameof(Texts.ToneFS7Desc), ResourceType = typeof(Texts))]
	FS7 = 2959955,
	[Display(Name = nameof(Texts.ToneG7Name), Description = nameof(Texts.ToneG7Desc), ResourceType = typeof(Texts))]
	G7 = 3135963,
	[Display(Name = nameof(Texts.ToneGS7Name), Description = nameof(Texts.ToneGS7Desc), ResourceType = typeof(Texts))]
	GS7 = 3322438,
	/// <summary>
	/// 3520000 is A0's 27500 doubled seven times, 27500 × 128.
	/// </summary>
	[Display(Name = nameof(Texts.ToneA7Name), Description = nameof(Texts.ToneA7Desc), ResourceType = typeof(Texts))]
	A7 = 3520000,
	[Display(Name = nameof(Texts.ToneAS7Name), Description = nameof(Texts.ToneAS7Desc), ResourceType = typeof(Texts))]
	AS7 = 3729310,
	[Display(Name = nameof(Texts.ToneB7Name), Description = nameof(Texts.ToneB7Desc), ResourceType = typeof(Texts))]
	B7 = 3951066,
	/// <summary>
	/// The highest value, 4186009 from 4186.009 Hz. It ends the range 88 notes after and including
	/// A0: three from A0 to B0, seven full twelve-note runs from C1 to B7, then C8.
	/// </summary>
	[Display(Name = nameof(Texts.ToneC8Name), Description = nameof(Texts.ToneC8Desc), ResourceType = typeof(Texts))]
	C8 = 4186009,
}

/// <summary>
/// Internal like the tone enum. Its members take implicit values 0 through 3, so Sine is
/// default(AcousticWaveType), and reordering members changes the number each name maps to.
/// </summary>
enum AcousticWaveType
{
	[Display(Name = nameof(Texts.AcousticWaveTypeSineName), Description = nameof(Texts.AcousticWaveTypeSineDesc), ResourceType = typeof(Texts))]
	Sine,
	[Display(Name = nameof(Texts.AcousticWaveTypeSquareName), Description = nameof(Texts.AcousticWaveTypeSquareDesc), ResourceType = typeof(Texts))]
	Square,
	[Display(Name = nameof(Texts.AcousticWaveTypeTriangleName), Description = nameof(Texts.AcousticWaveTypeTriangleDesc), ResourceType = typeof(Texts))]
	Triangle,
	[Display(Name = nameof(Texts.AcousticWaveTypeSawtoothName), Description = nameof(Texts.AcousticWaveTypeSawtoothDesc), ResourceType = typeof(Texts))]
	Sawtooth,
}
