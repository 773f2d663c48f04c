using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace MireRex.Library.Streams
{
    /// <summary>
    /// This class provides services to use in a "Stream".
    /// </summary>
    public class StreamHelper
    {
        #region "  Methods  "

        /// <summary>
        /// Reads all information from a given Stream.
        /// </summary>
        /// <param name="stream">The Stream class reference that we will read all information from.</param>
        /// <param name="StringEncoding">The Encoding that was used to write the information into the Stream.</param>
        /// <returns>String which has all information that was in the Stream.</returns>
        public string ReadToEnd(ref System.IO.Stream stream, System.Text.Encoding StringEncoding)
        {
            // The bytes are decoded with the encoding the caller passes in. A null encoding throws
            // after the stream has already been read.
            return StringEncoding.GetString(ReadToEnd(ref stream));
        }
        /// <summary>
        /// Reads all information from a given Stream.
        /// </summary>
        /// <param name="stream">The Stream class reference that we will read all information from.</param>
        /// <param name="StringEncoding">The Encoding that was used to write the information into the Stream.</param>
        /// <param name="moveToFirst">This set will move the cursor to its first position.</param>
        /// <returns>String which has all information that was in the Stream.</returns>
        public string ReadToEnd(ref System.IO.Stream stream, System.Text.Encoding StringEncoding, bool moveToFirst)
        {
            return StringEncoding.GetString(ReadToEnd(ref stream, moveToFirst));
        }
        /// <summary>
        /// Reads all information from a given Stream.
        /// </summary>
        /// <param name="stream">The Stream class reference that we will read all information from.</param>
        /// <returns>Byte package which has all information that was in the Stream.</returns>
        public byte[] ReadToEnd(ref System.IO.Stream stream)
        {
            return ReadToEnd(ref stream, false);
        }
        /// <summary>
        /// Reads all information from a given Stream.
        /// </summary>
        /// <param name="stream">The Stream class reference that we will read all information from.</param>
        /// <param name="moveToFirst">This set will move the cursor to its first position.</param>
        /// <returns>Byte package which has all information that was in the Stream.</returns>
        public byte[] ReadToEnd(ref System.IO.Stream stream, bool moveToFirst)
        {
            // The starting position is only recorded when the stream is rewound.
            long streamCurrentPosition = 0;
            int totalPackageSize = 0;
            // This starts at 1 so the loop body runs at least once.
            int readLength = 1;
            byte[] data = null;
            List<byte[]> packages = null;

            try
            {
                // This is the size of one read chunk. Each read is copied out, so the buffer can
                // be reused. For example, 20000 bytes arrive as chunks of 8000, 8000 and 4000.
                data = new byte[8000];
                packages = new List<byte[]>();

                // The stream is rewound only if it can seek and the caller asked for it. Otherwise
                // reading starts at the current position.
                if (stream.CanSeek && moveToFirst)
                {
                    streamCurrentPosition = stream.Position;
                    stream.Position = 0;
                }

                // Reading ends only when Read returns 0, which marks the end of the stream. A
                // short read in the middle does not end the loop.
                while (readLength > 0)
                {
                    readLength = stream.Read(data, 0, data.Length);

                    if (readLength > 0)
                    {
                        // Each chunk is copied at its exact length, so the shared buffer can be
                        // overwritten on the next read.
                        packages.Add(new byte[readLength]);
                        System.Array.Copy(data, 0, packages[packages.Count - 1], 0, readLength);
                        totalPackageSize += readLength;
                    }
                }

                if (packages.Count > 0)
                {
                    data = joinPackages(ref packages);
                }
                else
                {
                    // An empty stream, or one already at its end, returns an empty array rather
                    // than null.
                    data = new byte[0];
                }
            }
            catch (Exception ex)
            {
                data = null;

                throw ex;
            }

            return data;
        } //ReadToEnd

        /// <summary>
        /// Gets a "Stream" instance from a Filename with full path.
        /// </summary>
        /// <param name="fileName">File Name with full path.</param>
        /// <returns>A "Stream" instance from the Filename.</returns>
        public System.IO.Stream GetStream(string fileName)
        {
            System.IO.Stream returnValue = null;
            byte[] content = null;

            try
            {
                // The whole file is loaded into memory, and the returned stream no longer depends
                // on the file.
                content = System.IO.File.ReadAllBytes(fileName);

                returnValue = GetStream(ref content);
            }
            catch (Exception ex)
            {
                returnValue = null;

                throw ex;
            }

            return returnValue;
        }
        /// <summary>
        /// Gets a "Stream" instance from a given Byte package.
        /// </summary>
        /// <param name="data">The byte package to be used to create the "Stream" instance.</param>
        /// <returns>A "Stream" instance from the Byte package given.</returns>
        public System.IO.Stream GetStream(ref byte[] data)
        {
            System.IO.Stream returnValue = null;

            try
            {
                // The MemoryStream wraps the caller's array at position 0. A null array throws
                // here.
                returnValue = new System.IO.MemoryStream(data);
            }
            catch (Exception ex)
            {
                returnValue = null;

                throw ex;
            }

            return returnValue;
        }

        /// <summary>
        /// This funcion reads all packages in a list and create a new list with all packages united in only one.
        /// </summary>
        /// <param name="pakages">A "List" of "byte[]".</param>
        /// <returns>A united "byte[]".</returns>
        private byte[] joinPackages(ref List<byte[]> pakages)
        {
            byte[] returnValue = null;
            int arraySize = 0;

            try
            {
                // The first pass adds up the total size, so the result is allocated exactly once.
                foreach (byte[] item in pakages)
                {
                    arraySize += item.Length;
                }

                returnValue = new byte[arraySize];
                // The counter is reused as the write offset for the second pass.
                arraySize = 0;

                foreach (byte[] item in pakages)
                {
                    System.Array.Copy(item, 0, returnValue, arraySize, item.Length);
                    arraySize += item.Length;
                }
            }
            catch (Exception ex)
            {
                returnValue = null;

                throw ex;
            }

            return returnValue;
        }

        #endregion
    }
}
