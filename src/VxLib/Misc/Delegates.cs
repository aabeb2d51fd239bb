namespace BrataLio.VxLib
{
    /// <summary>
    /// Edit Property.
    /// </summary>
    /// <param name="e">Event.</param>
    public delegate void EditProperty(PropertyEventArgs e);
}
