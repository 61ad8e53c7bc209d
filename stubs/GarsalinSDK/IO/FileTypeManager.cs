// Stand-in for the vendor SDK's file type registry: handlers by category, chosen by the path's extension.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsalinSDK.IO
{
    public class FileTypeManager : IFileTypeManager
    {
        private readonly Dictionary<string, List<FileTypeHandler>> m_handlers = new Dictionary<string, List<FileTypeHandler>>();

        public static FileTypeManager Default { get; } = new FileTypeManager();

        /// <summary>
        /// Adds <paramref name="handler"/> to <paramref name="category"/>; with <paramref name="replaceExisting"/>
        /// it takes the place of the handlers of the same extension.
        /// </summary>
        public void Register(string category, FileTypeHandler handler, bool replaceExisting)
        {
            lock (m_handlers)
            {
                if (!m_handlers.TryGetValue(category, out List<FileTypeHandler> handlers))
                    m_handlers[category] = handlers = new List<FileTypeHandler>();
                if (replaceExisting)
                    handlers.RemoveAll(x => string.Equals(x.Extension, handler.Extension, StringComparison.OrdinalIgnoreCase));
                handlers.Add(handler);
            }
        }

        public bool CanImport(string category) => Handlers(category, FileDialogType.Import).Any();

        public bool CanExport(string category) => Handlers(category, FileDialogType.Export).Any();

        /// <summary>
        /// The filter of a file dialog, e.g. "Audio System file (*.paw4)|*.paw4|...".
        /// </summary>
        public string GetDialogFilter(string category, FileDialogType type)
        {
            return string.Join("|", Handlers(category, type).Select(x => $"{x.Description} (*{x.Extension})|*{x.Extension}"));
        }

        public bool TryGetDialogFilter(string category, FileDialogType type, out string filter)
        {
            filter = GetDialogFilter(category, type);
            return filter.Length > 0;
        }

        public bool TryGetDialogExtensions(string category, FileDialogType type, out string[] extensions)
        {
            extensions = Handlers(category, type).Select(x => x.Extension).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            return extensions.Length > 0;
        }

        /// <summary>
        /// Reads <paramref name="path"/> with the first handler of its extension that carries <typeparamref name="T"/>.
        /// </summary>
        public bool TryImport<T>(string category, string path, out T data)
        {
            foreach (FileTypeHandler handler in Handlers(category, FileDialogType.Import, path).Where(x => x.Carries(typeof(T))))
            {
                if (handler.ImportHandler(path, typeof(T), out object read) && read is T result)
                {
                    data = result;
                    return true;
                }
            }
            data = default;
            return false;
        }

        /// <summary>
        /// Writes <paramref name="data"/> to <paramref name="path"/> with the first handler of its extension that carries it.
        /// </summary>
        public bool TryExport<T>(string category, string path, T data)
        {
            Type dataType = data?.GetType() ?? typeof(T);
            FileTypeHandler handler = Handlers(category, FileDialogType.Export, path).FirstOrDefault(x => x.Carries(dataType));
            return handler != null && handler.ExportHandler(path, data);
        }

        private List<FileTypeHandler> Handlers(string category, FileDialogType type, string path = null)
        {
            string extension = path == null ? null : System.IO.Path.GetExtension(path);
            lock (m_handlers)
            {
                if (!m_handlers.TryGetValue(category, out List<FileTypeHandler> handlers))
                    return new List<FileTypeHandler>();
                return handlers.Where(x => x.Supports(type) && (extension == null || string.Equals(x.Extension, extension, StringComparison.OrdinalIgnoreCase))).ToList();
            }
        }
    }
}
