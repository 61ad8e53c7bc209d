using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Platform.Storage;
using GarsalinSDK.MVVM.SelectPathDialog;
using AvaloniaUI.Xpf.WpfAbstractions;

namespace Armonia.Framework;

/// <summary>
/// Shows the native path picker through Avalonia's storage API.
/// </summary>
/// <remarks>
/// The picker serves the same <see cref="SelectPathDialogOptions"/> the Win32 common dialog consumes, so
/// callers do not have to know which dialog is visible: a Windows Presentation Foundation filter string
/// becomes the Avalonia filter list, and the chosen filter index selects both the filter entry and the default
/// extension of a newly created file.
/// </remarks>
internal static class AvaloniaPathPicker
{
	/// <summary>
	/// Any file, in the two spellings the Avalonia file filter understands.
	/// </summary>
	private const string ALL_FILES_ANY_PATTERN = "*.*";
	private const string ALL_FILES_GLOB_PATTERN = "*";
	/// <summary>
	/// Apple's type filter takes identifiers rather than patterns, and this one covers every type.
	/// </summary>
	private const string ALL_FILES_UNIFORM_TYPE_IDENTIFIER = "public.item";
	private const char FILTER_ENTRY_SEPARATOR = '|';
	private const char FILTER_PATTERN_SEPARATOR = ';';

	/// <summary>
	/// Adds a pattern with each letter case the platform picker could present it in.
	/// </summary>
	/// <remarks>
	/// The Win32 picker applies a <c>*.txt</c> pattern case-insensitively, but the Avalonia file filter matches
	/// case-sensitively, which hides a folder keeping its files as <c>.TXT</c>.
	/// </remarks>
	private static void addPatternVariants(ICollection<string> patterns, string pattern)
	{
		string lowerCase = pattern.ToLowerInvariant();
		string upperCase = pattern.ToUpperInvariant();
		patterns.Add(lowerCase);
		// Patterns with no letters, such as "*.7", are added once instead of repeatedly.
		if (!string.Equals(upperCase, lowerCase, StringComparison.Ordinal))
			patterns.Add(upperCase);
		// A mixed-case pattern such as "*.Wav" is also kept exactly as given.
		if (!string.Equals(pattern, lowerCase, StringComparison.Ordinal) && !string.Equals(pattern, upperCase, StringComparison.Ordinal))
			patterns.Add(pattern);
	}

	private static SelectedPathDialogResult createCanceledResult(SelectPathDialogOptions options)
	{
		// A canceled result still carries the filter so callers can read it as they would after a
		// choice.
		return new SelectedPathDialogResult(options.Filter ?? string.Empty);
	}

	private static string? getDefaultExtension(IReadOnlyList<FilterEntry> entries, int filterIndex)
	{
		// Filter indices are one-based as in the Win32 dialog, so index 1 is the first entry.
		int entryIndex = filterIndex - 1;
		if (entryIndex < 0 || entryIndex >= entries.Count)
			return null;
		string? firstExtension = entries[entryIndex].Extensions.FirstOrDefault();
		return string.IsNullOrEmpty(firstExtension) ? null : firstExtension.TrimStart('.');
	}

	private static FilePickerFileType? getSuggestedFileType(IReadOnlyList<FilePickerFileType> fileTypes, int filterIndex)
	{
		int typeIndex = filterIndex - 1;
		return typeIndex >= 0 && typeIndex < fileTypes.Count ? fileTypes[typeIndex] : null;
	}

	private static int indexOfFileType(IReadOnlyList<FilePickerFileType> fileTypes, FilePickerFileType? fileType)
	{
		if (fileType == null)
			return 0;
		for (int index = 0; index < fileTypes.Count; ++index)
		{
			// The name comparison catches a picker that returns an equal type rather than the
			// instance it was given.
			if (ReferenceEquals(fileTypes[index], fileType) || fileTypes[index].Name == fileType.Name)
				return index + 1;
		}
		return 0;
	}

	private static int normalizeFilterIndex(IReadOnlyList<FilterEntry> entries, int filterIndex)
	{
		int normalized = filterIndex < 1 ? 1 : filterIndex;
		// Clamps to the range 1 to Count; with no entries the result stays at least 1, and callers
		// bounds-check it before use.
		return entries.Count > 0 && normalized > entries.Count ? entries.Count : normalized;
	}

	private static string? normalizeFolderPath(string? path)
	{
		if (string.IsNullOrEmpty(path))
			return path;
		// Trailing separators are removed so "C:\Data\" reads as "C:\Data"; a root, such as "/" or
		// "C:\", is returned unchanged rather than as empty or as the drive-relative "C:".
		string trimmed = path!.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
		return trimmed.Length > 0 && trimmed.Length >= (Path.GetPathRoot(path)?.Length ?? 0) ? trimmed : path;
	}

	/// <summary>
	/// Splits a Windows Presentation Foundation filter string, such as
	/// <c>Text files (*.txt)|*.txt|XML files (*.xml)|*.xml</c>, into its entries.
	/// </summary>
	private static IReadOnlyList<FilterEntry> parseFilter(string? filter)
	{
		List<FilterEntry> entries = new List<FilterEntry>();
		if (string.IsNullOrWhiteSpace(filter))
			return entries;

		string[] parts = filter!.Split(FILTER_ENTRY_SEPARATOR);
		// Takes the parts in name and pattern pairs; a trailing name without patterns is ignored,
		// so "Text|*.txt|Orphan" yields one entry.
		for (int index = 0; index + 1 < parts.Length; index += 2)
		{
			List<string> patterns = new List<string>();
			List<string> extensions = new List<string>();
			bool matchesEveryFile = false;
			foreach (string? rawPattern in parts[index + 1].Split(FILTER_PATTERN_SEPARATOR))
			{
				string pattern = (rawPattern ?? string.Empty).Trim();
				if (pattern.Length == 0)
					continue;
				if (pattern == ALL_FILES_GLOB_PATTERN || pattern == ALL_FILES_ANY_PATTERN)
				{
					matchesEveryFile = true;
					continue;
				}
				addPatternVariants(patterns, pattern);
				string extension = Path.GetExtension(pattern);
				// Skips patterns such as "data.*" or a bare "*.", whose extension is a wildcard or
				// empty and so cannot be written onto a saved name.
				if (extension.Length > 1 && extension.IndexOf('*') < 0)
					extensions.Add(extension.ToLowerInvariant());
			}
			if (matchesEveryFile)
			{
				// Any catch-all pattern makes the whole entry a catch-all; the other patterns are
				// dropped, since they could only narrow what the picker shows.
				patterns.Clear();
				patterns.Add(ALL_FILES_ANY_PATTERN);
				patterns.Add(ALL_FILES_GLOB_PATTERN);
			}
			// An entry left with no patterns is skipped, which shifts the one-based index of every
			// entry after it relative to the original filter string.
			if (patterns.Count == 0)
				continue;
			entries.Add(new FilterEntry(parts[index].Trim(), patterns, extensions, matchesEveryFile));
		}
		return entries;
	}

	private static string reconcileSavedExtension(string path, IReadOnlyList<FilterEntry> entries, int filterIndex)
	{
		int entryIndex = filterIndex - 1;
		if (entryIndex < 0 || entryIndex >= entries.Count)
			return path;
		FilterEntry entry = entries[entryIndex];
		// An entry that matches every file, or whose patterns name no literal extension, gives no
		// extension to enforce, so the name stays as typed.
		if (entry.MatchesEveryFile || entry.Extensions.Count == 0)
			return path;
		string extension = Path.GetExtension(path).ToLowerInvariant();
		// Only the first declared extension is applied; a name already carrying any declared
		// extension keeps it, compared in lower case.
		return entry.Extensions.Contains(extension) ? path : Path.ChangeExtension(path, entry.Extensions[0]);
	}

	/// <summary>
	/// Chooses the entry that describes the chosen name.
	/// </summary>
	/// <remarks>
	/// The picker reports no filter index, so this reads the extension instead. An extension that more than
	/// one entry names prefers the entry naming the fewest extensions.
	/// </remarks>
	private static int resolveFilterIndex(string path, IReadOnlyList<FilterEntry> entries, int fallbackIndex)
	{
		int fallback = normalizeFilterIndex(entries, fallbackIndex);
		string extension = Path.GetExtension(path);
		if (string.IsNullOrEmpty(extension))
			return fallback;
		extension = extension.ToLowerInvariant();
		// The requested entry wins whenever it already names the extension, so an ambiguous
		// extension keeps the caller's choice.
		if (declaresExtension(entries, fallback, extension))
			return fallback;
		int matchIndex = fallback;
		int narrowestMatch = int.MaxValue;
		for (int index = 0; index < entries.Count; ++index)
		{
			FilterEntry entry = entries[index];
			if (entry.MatchesEveryFile || !entry.Extensions.Contains(extension))
				continue;
			// Strictly less keeps the first of equally narrow entries; for example .xml in entries
			// naming 3 and 1 extensions picks the one naming 1.
			if (entry.Extensions.Count < narrowestMatch)
			{
				matchIndex = index + 1;
				narrowestMatch = entry.Extensions.Count;
			}
		}
		return matchIndex;
	}

	private static bool declaresExtension(IReadOnlyList<FilterEntry> entries, int filterIndex, string extension)
	{
		int entryIndex = filterIndex - 1;
		return entryIndex >= 0 && entryIndex < entries.Count && !entries[entryIndex].MatchesEveryFile && entries[entryIndex].Extensions.Contains(extension);
	}

	private static SelectedPathDialogResult? showFolderPicker(IStorageProvider provider, SelectPathDialogOptions options)
	{
		FolderPickerOpenOptions pickerOptions = new FolderPickerOpenOptions
		{
			Title = options.Title,
			AllowMultiple = false,
			SuggestedStartLocation = tryGetStartLocation(provider, options),
		};
		Task<IReadOnlyList<IStorageFolder>> pickerTask = provider.OpenFolderPickerAsync(pickerOptions);
		waitForDialog(pickerTask);
		IReadOnlyList<IStorageFolder> selection = pickerTask.Result;
		if (selection.Count == 0)
			return createCanceledResult(options);
		string? path = tryGetLocalPath(selection[0]);
		// The folder picker has no filters, so the returned index is always zero.
		return string.IsNullOrEmpty(path) ? createCanceledResult(options) : new SelectedPathDialogResult(options.Filter ?? string.Empty, 0, new[] { normalizeFolderPath(path)! });
	}

	private static SelectedPathDialogResult? showOpenFilePicker(IStorageProvider provider, SelectPathDialogOptions options, IReadOnlyList<FilterEntry> entries)
	{
		IReadOnlyList<FilePickerFileType> fileTypes = toFileTypes(entries);
		int filterIndex = normalizeFilterIndex(entries, options.FilterIndex);
		FilePickerOpenOptions pickerOptions = new FilePickerOpenOptions
		{
			Title = options.Title,
			AllowMultiple = options.Mode == SelectPathDialogMode.MultiSelectFileInFolder,
			SuggestedFileName = tryGetSuggestedFileName(options),
			SuggestedStartLocation = tryGetStartLocation(provider, options),
		};
		if (fileTypes.Count > 0)
		{
			pickerOptions.FileTypeFilter = fileTypes;
			pickerOptions.SuggestedFileType = getSuggestedFileType(fileTypes, filterIndex);
		}
		Task<IReadOnlyList<IStorageFile>> pickerTask = provider.OpenFilePickerAsync(pickerOptions);
		waitForDialog(pickerTask);
		IReadOnlyList<IStorageFile> selection = pickerTask.Result;
		if (selection.Count == 0)
			return createCanceledResult(options);
		// Items with no local path, such as virtual items, are dropped; if none remain the open
		// counts as canceled.
		string[] paths = selection.Select(tryGetLocalPath).Where(path => !string.IsNullOrEmpty(path)).Select(path => path!).ToArray();
		return paths.Length == 0 ? createCanceledResult(options)
			: new SelectedPathDialogResult(options.Filter ?? string.Empty, resolveFilterIndex(paths[0], entries, filterIndex), paths);
	}

	private static SelectedPathDialogResult? showSaveFilePicker(IStorageProvider provider, SelectPathDialogOptions options, IReadOnlyList<FilterEntry> entries)
	{
		IReadOnlyList<FilePickerFileType> fileTypes = toFileTypes(entries);
		int filterIndex = normalizeFilterIndex(entries, options.FilterIndex);
		FilePickerSaveOptions pickerOptions = new FilePickerSaveOptions
		{
			Title = options.Title,
			SuggestedFileName = tryGetSuggestedFileName(options),
			SuggestedStartLocation = tryGetStartLocation(provider, options),
			DefaultExtension = getDefaultExtension(entries, filterIndex),
			ShowOverwritePrompt = true,
		};
		if (fileTypes.Count > 0)
		{
			pickerOptions.FileTypeChoices = fileTypes;
			pickerOptions.SuggestedFileType = getSuggestedFileType(fileTypes, filterIndex);
		}
		Task<SaveFilePickerResult> pickerTask = provider.SaveFilePickerWithResultAsync(pickerOptions);
		waitForDialog(pickerTask);
		SaveFilePickerResult result = pickerTask.Result;
		if (result.File == null)
			return createCanceledResult(options);
		string? path = tryGetLocalPath(result.File);
		if (string.IsNullOrEmpty(path))
			return createCanceledResult(options);
		// The picker reports the chosen type as an object; a zero here means no type came back or
		// it matched none of ours, so the extension decides instead.
		int resultIndex = indexOfFileType(fileTypes, result.SelectedFileType);
		if (resultIndex == 0)
			resultIndex = resolveFilterIndex(path!, entries, filterIndex);
		// The returned path may be rewritten, so a name typed as "mix.txt" under an entry
		// declaring .xml comes back as "mix.xml".
		string savedPath = reconcileSavedExtension(path!, entries, resultIndex);
		// The picker's overwrite prompt covered only the name as typed, so a rewritten name of an
		// existing file is suggested in the picker again, where its own prompt covers it.
		if (savedPath != path && File.Exists(savedPath))
			return showSaveFilePicker(provider, new SelectPathDialogOptions(options.Mode) { Title = options.Title, Filter = options.Filter, FilterIndex = resultIndex, FileName = savedPath }, entries);
		return new SelectedPathDialogResult(options.Filter ?? string.Empty, resultIndex, new[] { savedPath });
	}

	private static IReadOnlyList<FilePickerFileType> toFileTypes(IReadOnlyList<FilterEntry> entries)
	{
		return entries.Select(entry => new FilePickerFileType(entry.Name)
		{
			Patterns = entry.Patterns,
			AppleUniformTypeIdentifiers = entry.MatchesEveryFile ? new[] { ALL_FILES_UNIFORM_TYPE_IDENTIFIER } : null,
		}).ToArray();
	}

	private static string? tryGetLocalPath(IStorageItem? item)
	{
		return item?.TryGetLocalPath();
	}

	private static IStorageFolder? tryGetStartLocation(IStorageProvider provider, SelectPathDialogOptions options)
	{
		string? directory = options.InitialDirectory;
		if (string.IsNullOrEmpty(directory) && !string.IsNullOrEmpty(options.FileName))
			directory = Directory.Exists(options.FileName) ? options.FileName : Path.GetDirectoryName(options.FileName);
		if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
			return null;
		Task<IStorageFolder?> folderTask = provider.TryGetFolderFromPathAsync(directory!);
		waitForDialog(folderTask);
		return folderTask.Result;
	}

	private static string? tryGetSuggestedFileName(SelectPathDialogOptions options)
	{
		// A FileName that names an existing folder gives only a start location, never a suggested
		// name.
		if (string.IsNullOrEmpty(options.FileName) || Directory.Exists(options.FileName))
			return null;
		string name = Path.GetFileName(options.FileName!);
		return string.IsNullOrEmpty(name) ? null : name;
	}

	private static TopLevel? tryGetTopLevel(System.Windows.Window? owner)
	{
		// Without an owner the main window anchors the picker; with neither there is no top level
		// and ShowDialog returns null.
		System.Windows.Window? anchor = owner ?? System.Windows.Application.Current?.MainWindow;
		return anchor == null ? null : XpfWpfAbstraction.GetAvaloniaTopLevelForWindow(anchor);
	}

	/// <summary>
	/// Pumps the window's dispatcher until the task completes.
	/// </summary>
	private static void waitForDialog(Task task)
	{
		System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
		// The continuation runs on the thread pool, so it can end the frame even while this thread
		// is blocked inside PushFrame; scheduling it on the dispatcher would depend on the frame
		// it is meant to stop.
		task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
		// Keeps input and rendering alive while the picker is open, which makes the dialog modal
		// without blocking the dispatcher thread that the picker itself needs.
		System.Windows.Threading.Dispatcher.PushFrame(frame);
		// Rethrows a fault or cancellation from the picker once the frame has returned, instead of
		// letting the caller's Result read wrap it in an AggregateException.
		task.GetAwaiter().GetResult();
	}

	public static SelectedPathDialogResult? ShowDialog(System.Windows.Window? owner, SelectPathDialogOptions options)
	{
		IStorageProvider? provider = tryGetTopLevel(owner)?.StorageProvider;
		// Null means no picker could be shown, which callers can tell apart from a cancel, since a
		// cancel returns a result.
		if (provider == null)
			return null;
		switch (options.Mode)
		{
			case SelectPathDialogMode.SingleSelectFileInFolder:
			case SelectPathDialogMode.MultiSelectFileInFolder:
				return provider.CanOpen ? showOpenFilePicker(provider, options, parseFilter(options.Filter)) : null;
			case SelectPathDialogMode.SaveFileInFolder:
				return provider.CanSave ? showSaveFilePicker(provider, options, parseFilter(options.Filter)) : null;
			case SelectPathDialogMode.SingleSelectFolder:
				return provider.CanPickFolder ? showFolderPicker(provider, options) : null;
			default:
				return null;
		}
	}

	private sealed class FilterEntry
	{
		/// <summary>
		/// The extensions the pattern names explicitly, lower case and with the leading dot.
		/// </summary>
		public IReadOnlyList<string> Extensions { get; }
		public bool MatchesEveryFile { get; }
		public string Name { get; }
		public IReadOnlyList<string> Patterns { get; }

		public FilterEntry(string name, IReadOnlyList<string> patterns, IReadOnlyList<string> extensions, bool matchesEveryFile)
		{
			Name = name;
			Patterns = patterns;
			Extensions = extensions;
			MatchesEveryFile = matchesEveryFile;
		}
	}
}
