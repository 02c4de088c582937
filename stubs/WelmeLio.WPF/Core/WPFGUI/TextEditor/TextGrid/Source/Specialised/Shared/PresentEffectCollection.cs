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

        /// <summary>Adds the effect unless the list holds an effect of its type already.</summary>
        public void AddIfAbsent<TEffect>(TEffect effect)
            where TEffect : ICellPresentEffect
        {
            foreach (var existing in this)
            {
                if (existing is TEffect)
                {
                    return;
                }
            }
            Add(effect);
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
