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
}
