/*
 * Holds one error or warning about an object: its folder, the object, the action being done and an
 * exception or message, with ToString joining the object's text to the message.
 */
using System;

namespace melremex.navrepo.database.objects
{
	/// <summary>
	/// Container for object errors
	/// </summary>
	internal class ObjectErrorData	
	{
		private FolderData		folder;
		private ObjectData		objectData;
		private Exception		errorException	= null;
		private string			sErrorMessage	= null;
		private ObjAction		objectAction;
		/// <summary>
		/// Defaults to false, so an entry counts as an error unless it is marked as a warning.
		/// </summary>
		private bool			bWarningOnly	= false;

		public FolderData Folder
		{
			get { return folder; }
			set { folder = value; }
		}

		public ObjectData ObjectData
		{
			get { return objectData; }
			set { objectData = value; }
		}
		
		public Exception ErrorException
		{
			get { return errorException; }
			set { errorException = value; }
		}

		public string ErrorMessage
		{
			get { return sErrorMessage; }
			set { sErrorMessage = value; }
		}

		public ObjAction ObjectAction
		{
			get { return objectAction; }
			set { objectAction = value; }
		}

		public bool IsWarningOnly
		{
			get { return bWarningOnly; }
			set { bWarningOnly = value; }
		}

		public override string ToString()
		{
			// ObjectData must be set before this is called; a null message just leaves the text
			// after ": " empty.
			return objectData.ToString()  + ": " + sErrorMessage;
		}
	}//class
}
