using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrariVan.Core.BOM;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;

namespace BrariVan.Core.FileStorage
{
    /// <summary>The bytes of a stored file.</summary>
    public class FileContent
    {
        public FileContent(byte[] rawBytes)
        {
            RawBytes = rawBytes;
        }

        public byte[] RawBytes { get; private set; }
    }

    /// <summary>
    /// Files kept in repositories: folders under the folder that the FileStorage section of the
    /// settings names (FileStoragePath; relative to the program's folder).
    /// </summary>
    public class FileStorage : IDisposable
    {
        private readonly string _root;

        internal FileStorage(string root)
        {
            _root = root;
        }

        public FileContent Get(string repository, string path)
        {
            return new FileContent(File.ReadAllBytes(FullPath(repository, path)));
        }

        public void Create(FileContent content, string repository, string path)
        {
            string fullPath = FullPath(repository, path);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            File.WriteAllBytes(fullPath, content.RawBytes);
        }

        /// <summary>Deletes the file, or the folder with everything in it; a missing one is no error.</summary>
        public void Delete(string repository, string path)
        {
            string fullPath = FullPath(repository, path);
            if (Directory.Exists(fullPath))
            {
                Directory.Delete(fullPath, true);
            }
            else if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }

        public void Delete(string repository, ICollection<string> paths)
        {
            foreach (string path in paths)
            {
                Delete(repository, path);
            }
        }

        /// <summary>Copies the file into each of the folders, under its own name.</summary>
        public void Copy(string repository, string path, ICollection<string> toFolders)
        {
            byte[] content = Get(repository, path).RawBytes;
            foreach (string folder in toFolders)
            {
                Create(new FileContent(content), repository, Path.Combine(folder, Path.GetFileName(path)));
            }
        }

        /// <summary>The names of the files in the folder; none when it doesn't exist.</summary>
        internal IEnumerable<string> GetFileNames(string repository, string folder)
        {
            string fullPath = FullPath(repository, folder);
            return Directory.Exists(fullPath) ? Directory.GetFiles(fullPath).Select(Path.GetFileName).ToList() : new List<string>();
        }

        public void Dispose()
        {
        }

        private string FullPath(string repository, string path)
        {
            return Path.Combine(_root, repository, path);
        }
    }

    public static class FileStorageFactory
    {
        public static FileStorage GetInstance(SecurityCredentials credentials)
        {
            string root = DeploymentSpec.GetValue(ConfigurationSection.Load("FileStorage"), "FileStoragePath");
            return new FileStorage(Path.Combine(AppContext.BaseDirectory, root));
        }
    }

    public static class FileStoragePath
    {
        /// <summary>The owner's folder (named by its id) and the file name.</summary>
        public static string GetFileStoragePath(int ownerId, string fileName)
        {
            return Path.Combine(ownerId.ToString(), fileName);
        }

        /// <summary>The folders of the owners.</summary>
        public static ICollection<string> GetFileStoragePaths(IdCollection ownerIds)
        {
            return ownerIds.Select(id => id.ToString()).ToList();
        }
    }
}
