using System;

namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Represents a Java class file by its file name.
	/// </summary>
	internal class File : APersistentObject
	{
		/// <summary>
		/// The file name of the class file  that this class represents.
		/// Note: This could contain dollar signs (for inner classes) in
		/// the path.
		/// </summary>
		private string fileName;

		/// <summary>
		/// Flag to indicate if the file still needs to be successfully uploaded.
		/// </summary>
		private bool uploadPending = true;

		/// <summary>
		/// When the file was last uploaded.
		/// </summary>
		private long lastSuccessfulUploadTime;

		/// <summary>
		/// Returns a copy of this file object.
		/// </summary>
		public override APersistentObject copy()
		{
			// Copies id and version too, so the copy stands for the same stored row.
			var cds = new File();
			cds.setId(this.getId());
			cds.setVersion(this.getVersion());
			cds.setFileName(this.getFileName());
			cds.setLastSuccessfulUploadTime(this.getLastSuccessfulUploadTime());
			cds.setUploadPending(this.isUploadPending());
			return cds;
		}

		/// <summary>
		/// Get the upload pending value for this file.
		/// </summary>
		/// <returns> true if the file still needs to be uploaded, false otherwise </returns>
		public virtual bool isUploadPending()
		{
			return uploadPending;
		}

		/// <summary>
		/// Set the upload pending flag for this file.
		/// </summary>
		/// <param name="uploadPending"> the upload pending flag to set </param>
		public virtual void setUploadPending(bool uploadPending)
		{
			this.uploadPending = uploadPending;
		}

		/// <returns> the time in milliseconds of the last successful upload of this file, or 0 if no successful upload yet </returns>
		public virtual long getLastSuccessfulUploadTime()
		{
			return lastSuccessfulUploadTime;
		}

		/// <param name="lastSuccessfulUploadTime"> the time in milliseconds of the last successful
		///                              upload of this file </param>
		public virtual void setLastSuccessfulUploadTime(long lastSuccessfulUploadTime)
		{
			this.lastSuccessfulUploadTime = lastSuccessfulUploadTime;
		}

		/// <summary>
		/// Get the file name.
		/// </summary>
		/// <returns> the file name of the class. </returns>
		public virtual string getFileName()
		{
			return fileName;
		}

		/// <summary>
		/// Set the file name.
		/// </summary>
		/// <param name="fileName"> the file name of the class. </param>
		public virtual void setFileName(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>
		/// Equality and hash use only the file name, so id, version and upload state are ignored.
		/// Two files with null names are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}
			// Subclasses count as File, so a subclass with the same name is equal.
			if (obj is File)
			{
				File other = (File) obj;
				return string.Equals(this.getFileName(), other.getFileName());
			}
			else
			{
				return false;
			}
		}


		public override int GetHashCode()
		{
			// A null name hashes to 0, which keeps it consistent with null names being equal in
			// Equals.
			if (fileName == null)
			{
				return 0;
			}
			return fileName.GetHashCode();
		}

		public override string ToString()
		{
			return "File ( " + base.ToString() + "    id = " + getId() + "    fileName = " + fileName + "     )";
		}

		/// <summary>
		/// Clears id and version to 0 so the copy can be saved as a new record. The name and upload
		/// fields are kept.
		/// </summary>
		public virtual File deepCopy()
		{
			File copy = (File) this.copy();
			copy.setId(0);
			copy.setVersion(0);
			return copy;
		}
	}
}
