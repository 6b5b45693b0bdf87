using System.ComponentModel;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project.Effects.Audio;

/// <summary>
/// Rate is both undoable and change-notifying, so a set is expected to reach the undo history and
/// any bound UI.
/// </summary>
internal interface IPichValue : IUndoRedoable, INotifyPropertyChanged
{
	double Rate
	{
		get; set;
	}

	/// <summary>
	/// The rate at a frame of the item (length frames at hz); the value is not animated, so it is
	/// Rate throughout.
	/// </summary>
	double GetRate(long frame, long length, int hz) => Rate;
}
