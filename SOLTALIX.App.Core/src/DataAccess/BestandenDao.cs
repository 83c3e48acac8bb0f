using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
	public class BestandenDao : DaoBase<Directory>, IBestandenDao
	{
		private readonly IFileDao _fileDao;

		public BestandenDao(IFileDao fileDao)
		{
			_fileDao = fileDao;
		}
		/// <summary>
		/// Fills the directory with its direct subfolders and files; their own children are not
		/// loaded.
		/// </summary>
		public override Directory GetItemById(long id)
		{
			// Get directory in which folders are children
			var directory = base.GetItemById(id);
			if (directory == null)
				return null;

			// Get all folders which have the provided id as parent folder
			var directories = GetItems(d => d.ParentDirectoryId == id);
			directory.Directories = directories;

			// Get all files which are in the provided id folder
			var files = _fileDao.GetItems(f => f.DirectoryId == id);
			directory.Files = files;
			return directory;
		}
	}
}
