using System;
using System.Windows.Forms;
using melremex.navrepo.service.modeler;

namespace melremex.navrepo.webmodel
{
	/// <summary>
	/// The web model proxy with what ProgressExtension needs to show how far the answer is read.
	/// </summary>
	public class WebModelerExt : WebModeler
	{
		private ProgressBar progress;
		private int iTransferSize;
		private UpdateDelegate progressDelegate;

		public ProgressBar Progress
		{
			get { return progress; }
			set { progress = value; }
		}

		public int TransferSize
		{
			get { return iTransferSize; }
			set { iTransferSize = value; }
		}

		public UpdateDelegate ProgressDelegate
		{
			get { return progressDelegate; }
			set { progressDelegate = value; }
		}
	}
}
