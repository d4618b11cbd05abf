namespace WinSD9
{
    /// <summary>
    /// Which transmitter type the transmitter manager creates for a new transmitter: the index of
    /// an available plug-in type, handed to <see cref="TelsaVan.WSD9Transmitters.CreateInstance(int)"/>.
    /// The editor that opens next lets the user pick another type.
    /// </summary>
    public static class WinSD9CreateType
    {
        /// <summary>
        /// A new transmitter starts as the first available type.
        /// </summary>
        public const int NewTxm = 0;
    }
}
