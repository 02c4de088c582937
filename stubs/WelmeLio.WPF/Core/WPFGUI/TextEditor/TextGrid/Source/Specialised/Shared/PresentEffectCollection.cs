// Replacement for the framework's presenter-effect list (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Shared); called members only.
using System.Collections.ObjectModel;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Shared
{
    /// <summary>The effects laid, in order, over each presented cell of one kind.</summary>
    public class PresentEffectCollection : ObservableCollection<ICellPresentEffect>
    {
        public void Apply(ICellPresenter cellPresenter)
        {
            foreach (var effect in this)
            {
                effect.Apply(cellPresenter);
            }
        }

        /// <summary>Adds the effect unless the list holds it already.</summary>
        public void AddIfAbsent(ICellPresentEffect effect)
        {
            if (!Contains(effect))
            {
                Add(effect);
            }
        }

        /// <summary>Removes every effect of the given type.</summary>
        public void Remove<TEffect>()
            where TEffect : ICellPresentEffect
        {
            for (int index = Count - 1; index >= 0; index--)
            {
                if (this[index] is TEffect)
                {
                    RemoveAt(index);
                }
            }
        }
    }
}
