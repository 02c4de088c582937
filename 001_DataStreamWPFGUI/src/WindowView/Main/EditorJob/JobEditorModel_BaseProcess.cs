/*
 * Editor view model for rules that run as processing steps. It keeps a bound list of container
 * rules that derived editors fill through UpdateContainers. It also offers EditTemplate, which
 * opens the inline token editor on a piece of rule text and writes the result back through a
 * callback only when the editor is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.Engine.Job.Rules;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob
{
    public class JobEditorModel_BaseProcess<TRule> : JobEditorModel_Base<TRule> where TRule : JobRule_Base
    {
        private readonly BoundCollection<JobRule_Base> _listContainers = new BoundCollection<JobRule_Base>();

        protected JobEditorModel_BaseProcess(ZoneBase modelZone, TRule ruleEdit) : base(modelZone, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public BoundCollection<JobRule_Base> Containers => _listContainers;

        /// <summary>
        /// Derived editors call this to refill the Containers list from whatever rules they pick;
        /// the list starts empty until the first call.
        /// </summary>
        protected void UpdateContainers(IEnumerable<JobRule_Base> enumSource)
        {
            _listContainers.Load(enumSource);
        }

        /// <summary>
        /// Opens the token editor on a text of the rule, offering the given tokens and the Job's
        /// variables; when it closes with OK the edited text is handed to apply.
        /// </summary>
        protected void EditTemplate(string title, string text, Action<string> apply, params string[] tokens)
        {
            // A null text is passed to the editor as an empty string, so the editor never receives
            // null.
            EditorTokenParameters parameters = new EditorTokenParameters { Title = title, Text = text ?? string.Empty };
            // The caller's tokens come first, followed by the job's variable names, and empty or
            // null entries are dropped. For example, tokens ["Date"] with variables "Name" and ""
            // give ["Date", "Name"]. With no JobRules, only the caller's tokens are offered.
            parameters.Tokens = tokens.Concat(JobRules?.Variables.Select(variable => variable.Name) ?? Enumerable.Empty<string>())
                                      .Where(token => !string.IsNullOrEmpty(token)).ToList();

            // ShowViewInline returns a nullable result, and comparing it with true treats both
            // false and null as cancel. In either case apply is not called and the rule is left
            // unchanged.
            if (ViewManager.ShowViewInline<WindowEditorTokenModel>(this, model => model.Parameters = parameters) == true)
            {
                apply(parameters.Text);
            }
        }

    }
}
