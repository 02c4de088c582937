/*
 * Immutable event data describing one change to an operation definition container. It records the
 * kind of change, the container and the affected element, and optionally the name of the property
 * that changed. All values are set once in a constructor and only exposed through getters.
 */
using System;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Events
{
	/// <summary>
	///  Summarizes changes to the Rule Container
	/// </summary>
	public class OperationChangeEventArgs
	{
		private readonly OperationChangeAction _changeAction;
		private readonly IOperationDefinitionContainer _jobContainer;
		private readonly IOperationDefinitionElement _jobRule;
		private readonly string _propertyName;

		public OperationChangeEventArgs(OperationChangeAction changeAction,
				IOperationDefinitionContainer jobContainer,
				IOperationDefinitionElement jobRule)
		{
			_changeAction = changeAction;
			_jobContainer = jobContainer;
			_jobRule = jobRule;
		}

		/// <summary>
		/// Use this overload for property-level changes. The shorter overload leaves PropertyName
		/// null.
		/// </summary>
		public OperationChangeEventArgs(OperationChangeAction changeAction,
				IOperationDefinitionContainer jobContainer,
				IOperationDefinitionElement jobRule,
				string propertyName)
		{
			_changeAction = changeAction;
			_jobContainer = jobContainer;
			_jobRule = jobRule;
			_propertyName = propertyName;
		}

		public OperationChangeAction Action
		{
			get { return _changeAction; }
		}

		public IOperationDefinitionElement Item
		{
			get { return _jobRule; }
		}

		public IOperationDefinitionContainer Container
		{
			get { return _jobContainer; }
		}

		/// <summary>
		/// Null when the three-argument constructor was used, so handlers must check it before
		/// relying on a property name.
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
		}
	}
}
