namespace DataApp.Shared.Engine.Navigation.Interface
{
    /// <summary>
    /// One node of a navigation tree: a program area that can be reached by a path of names
    /// joined with "/" (for example "Documents/#/Views/#/Activities/Search").
    /// </summary>
    public interface INavigateNode
    {
        /// <summary>
        /// Goes to the child with the name, showing it; <paramref name="lastNode"/> is true for the
        /// last name of the path. Returns null when there is no such child.
        /// </summary>
        INavigateNode Navigate(string name, bool lastNode);

        /// <summary>
        /// The child with the name, without showing anything; null when there is none.
        /// </summary>
        INavigateNode Peek(string name);
    }
}
