/*
 * Carries wallpaper file and watched-folder changes to subscribers through four delegate types,
 * sharing one OperationType. Rename variants add the previous file or folder so handlers can swap
 * the old entry.
 */
using System;
using System.IO;

namespace Velravan.Wallpapers
{
	public delegate void WallpaperHandler(object sender, WallpaperEventArgs e);
	public delegate void WallpaperRenamedHandler(object sender, WallpaperRenamedEventArgs e);
	public delegate void FolderHandler(object sender, FolderEventArgs e);
	/// <summary>
	/// The argument is FolderUpdatedEventArgs, so these handlers also get OldDirectory.
	/// </summary>
	public delegate void FolderRenamedHandler(object sender, FolderUpdatedEventArgs e);

	public enum OperationType
	{
		Add,
		Remove,
		Update,
		Ignore
	}
	public class WallpaperEventArgs : EventArgs
	{
		public FileInfo File;
		/// <summary>
		/// Set by the caller; rename arguments always pass 0.
		/// </summary>
		public int Count;

		public OperationType operation;

		public WallpaperEventArgs(FileInfo file, int count, OperationType operation)
		{
			File = file;
			Count = count;
			this.operation = operation;
		}
	}

	public class WallpaperRenamedEventArgs : WallpaperEventArgs
	{
		public FileInfo OldFile;
		/// <summary>
		/// Count is fixed at 0; a rename carries only the old and new files.
		/// </summary>
		public WallpaperRenamedEventArgs(FileInfo oldFile, FileInfo file, OperationType op) : base(file, 0, op)
		{
			OldFile = oldFile;
			File = file;
		}
	}

	public class FolderEventArgs : EventArgs
	{
		public FolderInfo Folder;
		public OperationType Operation;

		public FolderEventArgs(FolderInfo folder, OperationType operation)
		{
			Folder = folder;
			Operation = operation;
		}
	}

	public class FolderUpdatedEventArgs : FolderEventArgs
	{
		public FolderInfo OldDirectory;

		/// <summary>
		/// With one folder, OldDirectory and Folder are the same object, so no rename shows.
		/// </summary>
		public FolderUpdatedEventArgs(FolderInfo directory, OperationType operation) : base(directory, operation)
		{
			OldDirectory = directory;
		}

		public FolderUpdatedEventArgs(FolderInfo oldDirectory, FolderInfo directory, OperationType operation) : base(directory, operation)
		{
			Folder = directory;
			OldDirectory = oldDirectory;
			Operation = operation;
		}
	}
}
