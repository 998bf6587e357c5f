using System;
using System.IO;

namespace SevenZip
{
    /// <summary>
    /// Sizes are Int64, so progress can be reported past 2 GB. Pass -1 when a size is not known.
    /// </summary>
    public interface ICodeProgress
    {
        /// <summary>
        /// Callback progress.
        /// </summary>
        /// <param name="inSize">
        /// Input size. -1 if unknown.
        /// </param>
        /// <param name="outSize">
        /// Output size. -1 if unknown.
        /// </param>
        void SetProgress(Int64 inSize, Int64 outSize);
    }

    #region Stream Coder Interfaces

    /// <summary>
    /// Writes the encoder's property bytes to the stream so that a decoder can later read them
    /// back.
    /// </summary>
    public interface IWriteCoderProperties
    {
        void WriteCoderProperties(System.IO.Stream outStream);
    }

    /// <summary>
    /// Takes the property bytes written by IWriteCoderProperties, and must be called before
    /// decoding.
    /// </summary>
    public interface ISetDecoderProperties // ISetInputProperties
    {
        void SetDecoderProperties(byte[] properties);
    }

    #endregion

    #region Coder Properties

    /// <summary>
    /// propIDs and properties are parallel arrays matched by index, so they must be the same
    /// length.
    /// </summary>
    public interface ISetCoderProperties
    {
        void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
    }

    #endregion
}
