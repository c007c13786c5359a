namespace PELDEBEX.Client.Framework.Default.EventArgs
{
    /// <summary>The result of a module action: one value.</summary>
    public class ParameterEventArgs<T> : System.EventArgs
    {
        public ParameterEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
