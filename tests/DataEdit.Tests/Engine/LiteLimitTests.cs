using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Contract;
using DataEdit.Engine.Document;
using DataEdit.Engine.Service;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Services;
using WelmeLio.Core.Architecture.EntityRelationship;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The Lite row limit as the editor's save reads it: the document's table against the licence
    /// service the editor registers, behind the licence stand-in (never Full).
    /// </summary>
    public class LiteLimitTests
    {
        [Fact]
        public void LiteLicenceRefusesATableOfMoreThan2500Rows()
        {
            var services = ApplicationInstance.Current.Services;
            if (!services.IsRegistered<IAppLicenseService>())
            {
                services.RegisterService<IAppLicenseService, AppLicenseService>(false);
            }
            if (!services.IsRegistered<IDataEditLicenseService>())
            {
                services.RegisterService<IDataEditLicenseService, DataEditLicenseService>(false);
            }

            DataDocument document = DataDocument.CreateNew(2, 2500, new ConfigurationCSV());
            Assert.False(ActionHelper.LocalLicenseService.IsOverRowLimit(document.DocumentTable));

            document.DocumentTable.Rows.Add(document.DocumentTable.CreateRow());
            Assert.True(ActionHelper.LocalLicenseService.IsOverRowLimit(document.DocumentTable));
        }
    }
}
