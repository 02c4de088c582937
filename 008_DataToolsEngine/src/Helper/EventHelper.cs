/*
 * Formats an operation change event as one readable line of text.
 */
using DataTools.Engine.Operation.Events;
using System.Text;

namespace DataTools.Engine.Helper
{
    public static class EventHelper
    {
        /// <summary>
        /// Produces "Action - ItemType [ContainerType]: PropertyName", where the bracket part and
        /// the property part appear only when set; a null item prints #???# and null args give an
        /// empty string.
        /// </summary>
        public static string Format(this OperationChangeEventArgs eventArgs)
        {
            if(eventArgs == null)
                return string.Empty;

            StringBuilder bufferText = new StringBuilder();
            bufferText.Append(eventArgs.Action);
            bufferText.Append(" - ");
            if(eventArgs.Item != null)
            {
                bufferText.Append(eventArgs.Item.GetType().Name);
            }
            else
                bufferText.Append("#???#");

            if (eventArgs.Container != null)
            {
                bufferText.Append(" [");
                bufferText.Append(eventArgs.Container.GetType().Name);
                bufferText.Append("]");
            }

            if(eventArgs.PropertyName != null)
            {
                bufferText.Append(": ");
                bufferText.Append(eventArgs.PropertyName);
            }

            return bufferText.ToString();
        }
    }
}
