// Stand-in for the vendor SDK's file type handler: one extension, how to read and write it, and the data types it carries.
using System;

namespace GarsalinSDK.IO
{
    public delegate bool FileTypeImportHandler(string path, Type dataType, out object data);

    public delegate bool FileTypeExportHandler(string path, object data);

    public class FileTypeHandler
    {
        public FileTypeHandler(string extension, string description, FileTypeImportHandler importHandler, FileTypeExportHandler exportHandler, params Type[] dataTypes)
        {
            Extension = extension;
            Description = description;
            ImportHandler = importHandler;
            ExportHandler = exportHandler;
            DataTypes = dataTypes ?? Type.EmptyTypes;
        }

        public string Extension { get; }

        public string Description { get; }

        public FileTypeImportHandler ImportHandler { get; }

        public FileTypeExportHandler ExportHandler { get; }

        public Type[] DataTypes { get; }

        public bool Supports(FileDialogType type) => type == FileDialogType.Import ? ImportHandler != null : ExportHandler != null;

        /// <summary>
        /// True when the handler carries <paramref name="dataType"/> or a type it can be given as.
        /// </summary>
        public bool Carries(Type dataType) => Array.Exists(DataTypes, x => x.IsAssignableFrom(dataType) || dataType.IsAssignableFrom(x));
    }
}
