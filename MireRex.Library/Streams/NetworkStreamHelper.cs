/*
 * Reads the data currently available on a NetworkStream into a byte array or a decoded string. The
 * string overloads decode the result of the byte overloads, and all of them end in
 * ReadToEnd(stream, bufferSize, moveToFirst). That method reads in chunks of bufferSize and keeps
 * each chunk as its own exact-length array. Once reading stops, joinPackages concatenates the
 * chunks into one array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;

namespace MireRex.Library.Streams
{
    public class NetworkStreamHelper
    {
        /// <summary>Reads a data stream until the end is reached.</summary>
        /// <param name="stream">The stream to read the data from.</param>
        /// <param name="bufferSize">The data size to read from the stream.</param>
        /// <param name="StringEncoding">The string encoding format.</param>
        /// <returns>The requested string.</returns>
        public string ReadToEnd(ref NetworkStream stream, int bufferSize, System.Text.Encoding StringEncoding)
        {
            // The whole byte result is decoded at once, so a multi-byte character split across two
            // chunks still decodes correctly.
            return StringEncoding.GetString(ReadToEnd(ref stream, bufferSize));
        }

        /// <summary>Reads a data stream until the end is reached.</summary>
        /// <param name="stream">The stream to read the data from.</param>
        /// <param name="bufferSize">The data size to read from the stream.</param>
        /// <param name="StringEncoding">The string encoding format.</param>
        /// <param name="moveToFirst">Moves the position indicator to the top of the stream (only if the stream allows it).</param>
        /// <returns>The requested string.</returns>
        public string ReadToEnd(ref NetworkStream stream, int bufferSize, System.Text.Encoding StringEncoding, bool moveToFirst)
        {
            return StringEncoding.GetString(ReadToEnd(ref stream, bufferSize, moveToFirst));
        }

        /// <summary>Reads a data stream until the end is reached.</summary>
        /// <param name="stream">The stream to read the data from.</param>
        /// <param name="bufferSize">The data size to read from the stream.</param>
        /// <returns>The requested bytes.</returns>
        public byte[] ReadToEnd(ref NetworkStream stream, int bufferSize)
        {
            // Defaults to leaving the stream position where it is.
            return ReadToEnd(ref stream, bufferSize, false);
        }

        /// <summary>Reads a data stream until the end is reached.</summary>
        /// <param name="stream">The stream to read the data from.</param>
        /// <param name="bufferSize">The data size to read from the stream.</param>
        /// <param name="moveToFirst">Moves the position indicator to the top of the stream (only if the stream allows it).</param>
        /// <returns>The requested bytes.</returns>
        public byte[] ReadToEnd(ref NetworkStream stream, int bufferSize, bool moveToFirst)
        {
            long prevPos = 0;
            int TotalReaded = 0;
            // Starts at 1 so that the loop body runs at least once.
            int CurrentReaded = 1;
            // Scratch buffer of bufferSize bytes, reused for every Read and finally replaced by
            // the joined result. A negative bufferSize throws when the array is created.
            byte[] buffer = null;
            List<byte[]> packages = null;
            bool end = false;

            try
            {
                //Variable initialization.
                buffer = new byte[bufferSize];
                packages = new List<byte[]>();

                //Sets the position indicator at the beginning.
                if (stream.CanSeek == true)
                {
                    // The position is moved only when the stream reports CanSeek and moveToFirst
                    // is set. The earlier position is saved in prevPos.
                    if (moveToFirst == true)
                    {
                        prevPos = stream.Position;
                        stream.Position = 0;
                    }
                }

                //Repeat the process until the end of the stream is reached.
                while (CurrentReaded > 0 && end == false)
                {
                    //Reads a temporary package of data.
                    CurrentReaded = stream.Read(buffer, 0, buffer.Length);
                    if (CurrentReaded > 0)
                    {
                        // Each chunk needs its own array because the next Read reuses buffer.
                        packages.Add(new byte[CurrentReaded]);
                        Array.Copy(buffer, 0, packages[packages.Count - 1], 0, CurrentReaded);
                        TotalReaded += CurrentReaded;
                    }
                    // A read shorter than bufferSize, including zero, ends the loop. For example,
                    // with bufferSize 1024, reads of 1024, 1024 and 300 give three packages, and
                    // the loop stops after the third. If the data is an exact multiple of
                    // bufferSize, another Read is issued, and the loop ends only when it returns 0
                    // or a short count.
                    if (CurrentReaded < bufferSize)
                    {
                        end = true;
                    }
                }

                //Join the packages.
                if (packages.Count > 0)
                {
                    // Here packages holds at least one chunk, so joinPackages never gets an empty
                    // list from this call.
                    buffer = joinPackages(ref packages);
                }
                else
                {
                    // The peer has closed: nothing was read.
                    buffer = new byte[0];
                }
            }
            catch (Exception ex)
            {
                // On failure no partial data is kept, and the exception goes on to the caller.
                buffer = null;
                throw ex;
            }

            return buffer;
        }

        /// <summary>Join the data packages.</summary>
        /// <param name="pakages">The data packages.</param>
        /// <returns>Returns the data package.</returns>
        private byte[] joinPackages(ref List<byte[]> pakages)
        {
            byte[] joinedPackages = null;
            int PackageIndex = 0;

            try
            {
                //Calculates the total size of the packages.
                foreach (byte[] package in pakages)
                {
                    // First pass: PackageIndex adds up the total length, for example 2348 for
                    // chunks of 1024, 1024 and 300.
                    PackageIndex += package.Length;
                }

                //Join of the packages.
                joinedPackages = new byte[PackageIndex];
                // The second pass reuses PackageIndex as the write offset, placing those chunks at
                // 0, 1024 and 2048 in list order.
                PackageIndex = 0;
                foreach (byte[] package in pakages)
                {
                    Array.Copy(package, 0, joinedPackages, PackageIndex, package.Length);
                    PackageIndex += package.Length;
                }
            }
            catch (Exception ex)
            {
                joinedPackages = null;
                throw ex;
            }

            return joinedPackages;
        }
    }
}
