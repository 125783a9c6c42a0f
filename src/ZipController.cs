/*
 * Extracts a bundled archive into writable storage with one static call. The target folder is
 * created first, the file is decompressed as a stream while TarFile reads it, and files already
 * there are overwritten.
 */
using System.Formats.Tar;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public static class ZipController
{
    // Unpacks the gzip'ed tar streamingAssetsPath/file into persistentDataPath/folder.
    public static void readBinaryFileFromStreamingResourceFolderAndDecompress(string file, string folder)
    {
        string target = Path.Combine(Application.persistentDataPath, folder);
        Directory.CreateDirectory(target);
        using (FileStream stream = File.OpenRead(Path.Combine(Application.streamingAssetsPath, file)))
        using (GZipStream gzip = new GZipStream(stream, CompressionMode.Decompress))
        {
            TarFile.ExtractToDirectory(gzip, target, true);
        }
    }
}
