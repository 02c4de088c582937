/*
 * Service giving app licences and a row limit, with three overloads that test a view, a cell
 * source or a plain count against that limit.
 */
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

using DataEdit.Engine.Document.Interface;

namespace DataEdit.Engine.Contract
{
    public interface IDataEditLicenseService : IService
    {
        IAppLicenseService AppLicenses { get; }

        int MaximumLitRows { get; }

        bool IsOverRowLimit(IDataView documentView);
        bool IsOverRowLimit(ICellSource sourceCheck);
        bool IsOverRowLimit(int countTest);
    }
}
