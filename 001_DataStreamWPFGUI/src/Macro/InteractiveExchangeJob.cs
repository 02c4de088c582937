/*
 * Copies job rules to the clipboard as JSON and reads them back. The JSON is stored twice: as
 * plain text, and as UTF-8 bytes under a custom format name that marks the data as jobs.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.Macro;
using DataStream.Engine.Job.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.Text.SerialObject.SerialJSON;

namespace DataStream.WPFGUI.Macro;

/////////////////////////////////////////////////////////////////////////

public class InteractiveExchangeJob
{
    public const string ClipboardFormatJob = "Job.json.exchange";

    public static bool ToClipBoard(IJobRule[] document)
    {
        IDataObject data = new DataObject();

        string outputJson = JSON.Encode(document);
        if (!string.IsNullOrEmpty(outputJson))
        {
            data.SetData(DataFormats.Text, outputJson);
            data.SetData(ClipboardFormatJob, Encoding.UTF8.GetBytes(outputJson));
        }

        // Runs even when encoding returns nothing, which leaves an empty data object on the
        // clipboard; true is returned either way.
        ClipboardHelper.SetDataObjectSafe(data, false);

        return true;
    }

    public static IJobRule[] JobsFromClipBoard() => InteractiveExchangeShared.StartExchange<IJobRule>(Clipboard.GetDataObject(), ClipboardFormatJob);

    /// <summary>
    /// Clipboard access can throw, for example while another process holds the clipboard open, so
    /// any exception is treated as no job data.
    /// </summary>
    public static bool HasJobClipboardData()
    {
        try
        {
            return InteractiveExchangeShared.HasExchangeData(Clipboard.GetDataObject(), ClipboardFormatJob);
        }
        catch { }

        return false;
    }
}
