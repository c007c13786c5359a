namespace CustomFieldNames
{
    /// <summary>
    /// The string table is not part of this code: an id stands for itself.
    /// </summary>
    public static class StringResources
    {
        public static string Get(int id)
        {
            return id.ToString();
        }
    }
}
