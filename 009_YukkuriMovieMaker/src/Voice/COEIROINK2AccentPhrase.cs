/*
 * Holds one accent phrase as an ordered, change-tracked list of COEIROINK2Mora.
 */
using System.Collections.ObjectModel;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice;
public class COEIROINK2AccentPhrase : UndoRedoable
{
    public ObservableCollection<COEIROINK2Mora> Moras { get; } = [];

    public COEIROINK2AccentPhrase()
    {
        SubscribeObservableCollectionChangedAndChild(Moras);
    }

    /// <summary>
    /// Chains to the parameterless constructor so the subscription exists before the moras are
    /// added in their given order.
    /// </summary>
    public COEIROINK2AccentPhrase(COEIROINK2Mora[] moras) : this()
    {
        foreach (var item in moras)
        {
            Moras.Add(item);
        }
    }
}
