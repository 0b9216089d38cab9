/*
 * A search dialog that sends the typed query to mainForm.driveService.Search and shows the matches
 * as an HTML page in the browser. Each returned id is resolved through mainForm.FindDocFileEntry
 * into a SearchResult that holds a local file URI, a folder URI and the Google link. The results
 * are then merged into embedded HTML templates, written to a new temp file and opened, and the
 * form closes. The searchResults list carries rows from BuildResultLinks to BuildResultsHtml. The
 * shared mainForm.stopRequested flag is cleared before a search and set again by cancel and by any
 * close.
 */
using System;
using Alphaleonis.Win32.Filesystem;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

namespace PelmeTro
{
	public class SearchForm : Form
	{
		private MainForm mainForm;
		/// <summary>
		/// Filled by BuildResultLinks and read by BuildResultsHtml. It is cleared before and after
		/// each successful search so rows never carry over.
		/// </summary>
		private List<SearchResult> searchResults;
		private System.ComponentModel.IContainer components;
		private RadioButton radioButtonFullText;
		private RadioButton radioButton1;
		private TextBox textBoxSearch;
		private Button buttonSearch;
		private Button btnCancel;
		private Label labBusySearchin;

		public SearchForm(MainForm owner)
		{
			mainForm = owner;
			InitializeComponent();
			btnCancel.SendToBack(); //form wont close if this dorky balloon button is top
			labBusySearchin.Visible = false;
			mainForm.stopRequested = false;
			// The radio starts from the saved setting. Only this radio's handler writes the
			// setting back.
			radioButtonFullText.Checked = mainForm.settings.SearchFileContents;
			searchResults = new List<SearchResult>();
		}

		private void buttonSearch_Click(object sender, EventArgs e)
		{
			List<string> results = new List<string>();
			mainForm.LogToFile("Seaching for " + textBoxSearch.Text);
			mainForm.stopRequested = false; //the google connnections will respond to this
			try
			{
				labBusySearchin.Visible = true;
				labBusySearchin.Text = "Busy searching Google - please wait...";
				results = mainForm.driveService.Search(textBoxSearch.Text,
					mainForm.settings.SearchMax,
					mainForm.settings.SearchFileContents);
				// A null result and an empty list are handled the same way. The form stays open so
				// another query can be tried.
				if (results == null || results.Count == 0)
				{
					labBusySearchin.Text = "Nothing found";
				}
				else
				{
					searchResults.Clear();
					BuildResultLinks(results);
					string htmlString1 = BuildResultsHtml();
					string localfilename = GetTempFileName(".html");
					File.AppendAllText(localfilename, htmlString1);
					mainForm.OpenUrl(localfilename);    //open the local file	
					searchResults.Clear();
					// Closing raises SearchForm_FormClosing, which sets stopRequested again.
					Close();
				}

			}
			catch (Exception xx)
			{
				// On any failure the busy label is hidden and the form stays open.
				mainForm.ReportError(1, xx, "Error during Google search");
				labBusySearchin.Visible = false;
			}
		}

		/// <summary>
		/// Ids with no matching DocFileEntry are skipped. A failure on one entry is logged and
		/// skipped, so the other results are kept. SearchPath1 and RelativePath are joined with no
		/// separator added. For example, "\\srv\share\" plus "docs\a.txt" gives FileName "a.txt"
		/// and FolderName "docs".
		/// </summary>
		private void BuildResultLinks(List<string> resultIds)
		{
			DocFileEntry parentFileHolder = new DocFileEntry();
			foreach (string result in resultIds)
			{
				parentFileHolder = mainForm.FindDocFileEntry(result);
				if (parentFileHolder != null)
				{
					try
					{
						SearchResult localFileLinkHold = new SearchResult();
						localFileLinkHold.Title = parentFileHolder.Title;
						string localLink1 = mainForm.settings.SearchPath1 + parentFileHolder.RelativePath;
						localFileLinkHold.FileName = Path.GetFileName(localLink1);
						localFileLinkHold.FolderName = Path.GetDirectoryName(parentFileHolder.RelativePath);
						localFileLinkHold.Modified = mainForm.GetFileWriteTime(localLink1);
						Uri localUri1 = new Uri(localLink1); // note - uri for 'local network'
						localFileLinkHold.Url = localUri1.AbsoluteUri.ToString();
						string folderPart = Path.GetDirectoryName(parentFileHolder.RelativePath);
						// An empty folder part means the file sits in the root, so the folder link
						// points at SearchPath1 itself.
						if (!string.IsNullOrEmpty(folderPart))
						{
							Uri localUri1a = new Uri(mainForm.settings.SearchPath1 + folderPart); // note - uri for 'local network'
							localFileLinkHold.LocalFolderLink = localUri1a.AbsoluteUri.ToString();
						}
						else //its in root
						{
							Uri localUri1Root = new Uri(mainForm.settings.SearchPath1); // note - uri for 'local network'
							localFileLinkHold.LocalFolderLink = localUri1Root.AbsoluteUri.ToString();
						}
						localFileLinkHold.GoogleUrl = parentFileHolder.GoogleUrl;
						localFileLinkHold.Summary = parentFileHolder.Summary;
						localFileLinkHold.FullPath = parentFileHolder.RelativePath;
						searchResults.Add(localFileLinkHold);
					}
					catch (Exception ex)
					{
						mainForm.LogStatus("Error " + ex.Message + ", when getting file info for search on " + result);
					}
				}
			}
		}

		/// <summary>
		/// The query is HTML-encoded into $sd_xyx. For $sd_search it first has spaces turned into
		/// "+", so "tax form" becomes "tax+form".
		/// </summary>
		private string BuildResultsHtml()
		{
			string htmlString = "";
			htmlString = ReadResourceText("header_and_top.html");
			htmlString = htmlString.Replace("$sd_xyx", " : " + System.Net.WebUtility.HtmlEncode(textBoxSearch.Text));
			//save the images for the Html doc resultset using the system temp path
			string textSearch = textBoxSearch.Text; textSearch = textSearch.Replace(" ", "+");
			htmlString = htmlString.Replace("$sd_search", System.Net.WebUtility.HtmlEncode(textSearch));
			string rowHtmString;
			int fcount = 0;
			try
			{
				// The images go into the temp folder, which is the folder GetTempFileName uses for
				// the page. Save errors are swallowed so the page is still built without the
				// images.
				System.Drawing.Image.FromStream(GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources." + "google_new_g.png")).Save(System.IO.Path.GetTempPath() + "\\google_new_g.png", ImageFormat.Png);
				System.Drawing.Image.FromStream(GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources." + "local_pc.png")).Save(System.IO.Path.GetTempPath() + "\\local_pc.png", ImageFormat.Png);
				System.Drawing.Image.FromStream(GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources." + "Icon1.ico")).Save(System.IO.Path.GetTempPath() + "\\Icon1.png", ImageFormat.Png);
			}
			catch
			{
			}
			foreach (SearchResult equalLink in searchResults)
			{
				rowHtmString = ReadResourceText("table_row.html");
				rowHtmString = rowHtmString.Replace("http://locallink1/", System.Net.WebUtility.HtmlEncode(equalLink.Url));
				rowHtmString = rowHtmString.Replace("http://googlelink1/", System.Net.WebUtility.HtmlEncode(equalLink.GoogleUrl));
				rowHtmString = rowHtmString.Replace("$sd_file_name1", "&nbsp;&nbsp;" + System.Net.WebUtility.HtmlEncode(equalLink.FileName));
				rowHtmString = rowHtmString.Replace("$sd_folder_name1", System.Net.WebUtility.HtmlEncode(equalLink.FolderName));
				rowHtmString = rowHtmString.Replace("$sd_local_folder_link", System.Net.WebUtility.HtmlEncode(equalLink.LocalFolderLink));
				// Files changed today show only the time, and older files show only the date.
				if (equalLink.Modified.Date == DateTime.Now.Date) rowHtmString = rowHtmString.Replace("$sd_datetime1", equalLink.Modified.ToShortTimeString());
				else rowHtmString = rowHtmString.Replace("$sd_datetime1", equalLink.Modified.ToShortDateString());
				//load actual icon from folder
				mainForm.pathMapper.GetFileIcon(mainForm
					.settings.SearchPath1 + equalLink.FullPath, false).Save(System.IO.Path.GetTempPath() + "\\FA00_" + fcount + ".png", ImageFormat.Png);
				// Each row gets its own icon file named by its position. The third row uses
				// FA00_2.png, so rows never share an icon.
				rowHtmString = rowHtmString.Replace("$sd_file_icon1.png", "FA00_" + fcount + ".png");
				fcount += 1;
				htmlString = htmlString + rowHtmString;
			}
			htmlString += "</tbody></table></body></html>";
			return htmlString;
		}

		private string GetTempFileName(string fileExtn)
		{
			var folder = System.IO.Path.GetTempPath();
			// A new GUID name means AppendAllText in buttonSearch_Click always writes to a fresh
			// file.
			var fn = Guid.NewGuid().ToString() + fileExtn;
			return System.IO.Path.Combine(folder, fn);
		}

		/// <summary>
		/// Resource names are the fixed prefix plus the given name. For example, "table_row.html"
		/// reads "WindowsFormsApplication1.Resources.table_row.html".
		/// </summary>
		private string ReadResourceText(string partialPath)
		{
			string resourceName = "WindowsFormsApplication1";
			System.IO.StreamReader ss = new System.IO.StreamReader(GetType().Assembly.GetManifestResourceStream(resourceName + ".Resources." + partialPath));
			string tableRowFormat = ss.ReadToEnd();
			ss.Close();
			return tableRowFormat;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// The flag is set before a 55 ms pause, and then the form closes.
			mainForm.stopRequested = true;
			Thread.Sleep(55);
			Close();
		}

		private void radioButtonFullText_CheckedChanged(object sender, EventArgs e)
		{
			// Only the full-text radio updates the setting. Selecting radioButton1 unchecks this
			// radio, which stores false.
			mainForm.settings.SearchFileContents = radioButtonFullText.Checked;
		}

		private void radioButton1_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void SearchForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Every close path, including the one after a successful search, leaves stopRequested
			// true.
			mainForm.stopRequested = true;
			Thread.Sleep(55);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchForm));
			radioButtonFullText = new RadioButton();
			radioButton1 = new RadioButton();
			textBoxSearch = new TextBox();
			buttonSearch = new Button();
			btnCancel = new Button();
			labBusySearchin = new Label();
			SuspendLayout();
			// 
			// radioButtonFullText
			// 
			radioButtonFullText.AutoSize = true;
			radioButtonFullText.Location = new Point(61, 80);
			radioButtonFullText.Name = "radioButtonFullText";
			radioButtonFullText.Size = new Size(154, 21);
			radioButtonFullText.TabIndex = 0;
			radioButtonFullText.TabStop = true;
			radioButtonFullText.Text = "Search file contents";
			radioButtonFullText.UseVisualStyleBackColor = true;
			radioButtonFullText.CheckedChanged += new EventHandler(radioButtonFullText_CheckedChanged);
			// 
			// radioButton1
			// 
			radioButton1.AutoSize = true;
			radioButton1.Location = new Point(256, 80);
			radioButton1.Name = "radioButton1";
			radioButton1.Size = new Size(160, 21);
			radioButton1.TabIndex = 1;
			radioButton1.TabStop = true;
			radioButton1.Text = "Only search file titles";
			radioButton1.UseVisualStyleBackColor = true;
			radioButton1.CheckedChanged += new EventHandler(radioButton1_CheckedChanged);
			// 
			// textBoxSearch
			// 
			textBoxSearch.Location = new Point(61, 37);
			textBoxSearch.Name = "textBoxSearch";
			textBoxSearch.Size = new Size(355, 22);
			textBoxSearch.TabIndex = 2;
			// 
			// buttonSearch
			// 
			buttonSearch.DialogResult = DialogResult.OK;
			buttonSearch.Image = ImageResources.Search20x20b;
			buttonSearch.Location = new Point(422, 32);
			buttonSearch.Name = "buttonSearch";
			buttonSearch.Size = new Size(75, 33);
			buttonSearch.TabIndex = 3;
			buttonSearch.UseVisualStyleBackColor = true;
			buttonSearch.Click += new EventHandler(buttonSearch_Click);
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(442, 43);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(45, 10);
			btnCancel.TabIndex = 4;
			btnCancel.Text = "button1";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new EventHandler(btnCancel_Click);
			// 
			// labBusySearchin
			// 
			labBusySearchin.AutoSize = true;
			labBusySearchin.ForeColor = Color.Blue;
			labBusySearchin.Location = new Point(61, 13);
			labBusySearchin.Name = "labBusySearchin";
			labBusySearchin.Size = new Size(200, 17);
			labBusySearchin.TabIndex = 5;
			labBusySearchin.Text = "Please wait - busy searching...";
			// 
			// SearchForm
			// 
			AcceptButton = buttonSearch;
			AutoScaleDimensions = new SizeF(8f, 16f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(568, 127);
			Controls.Add(labBusySearchin);
			Controls.Add(btnCancel);
			Controls.Add(buttonSearch);
			Controls.Add(textBoxSearch);
			Controls.Add(radioButton1);
			Controls.Add(radioButtonFullText);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SearchForm";
			SizeGripStyle = SizeGripStyle.Hide;
			Text = "Synced Files Search";
			FormClosing += new FormClosingEventHandler(SearchForm_FormClosing);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// A holder for one result row, built in BuildResultLinks and rendered in BuildResultsHtml.
		/// </summary>
		private class SearchResult
		{
			internal string Title;
			internal string Url;
			internal string GoogleUrl;
			internal string FullPath;
			internal string FileName;
			internal string FolderName;
			internal string LocalFolderLink;
			internal DateTime Modified;
			internal string Summary;
			internal string Note;
			public SearchResult()
			{
			}
		}
	}
}
