/*
 * Drives an Excel instance through COM to build a workbook from tab-delimited text lines, then
 * saves or prints it and shuts Excel down. StartExcel must run first: it creates the application
 * and a workbook with an added, named sheet, and records Excel's process id. AddRow and
 * AddQueryDetails each paste one line through the clipboard into the next row of their own sheet,
 * using separate row counters. SaveFile and PrintFile act on the active workbook. StopExcel or
 * CloseExcel quits Excel and kills the recorded process.
 */
using System;
using System.Windows.Forms;

namespace Dorsavan.Global
{
	public class ExcelClass
	{
		#region Private members
		/// <summary>
		/// COM objects set by StartExcel and replaceable through the public setters; StopExcel and
		/// CloseExcel quit and release the application and set it to null.
		/// </summary>
		Microsoft.Office.Interop.Excel.Application  _mExcelApp ;
		Microsoft.Office.Interop.Excel.Workbook		_mWorkbook ;
		Microsoft.Office.Interop.Excel.Worksheet	_mWorkSheet ;

		/// <summary>
		/// Id of the Excel process recorded by StartExcel, so that shutdown can kill that exact
		/// process; it is 0 until StartExcel sets it.
		/// </summary>
		private			int							_mExcelPID								= 0 ;
		/// <summary>
		/// Read only by StartExcel, so ExcelVisible has to be set before that call.
		/// </summary>
		private			bool						_mblnExcelVisible						= false ;
		/// <summary>
		/// 1-based next row to write, one counter for AddRow's sheet and one for the query details
		/// sheet; each call advances only its own counter.
		/// </summary>
		private			int 						_mintSheet1Row							= 1 ;
		private			int							_mintSheet2Row							= 1 ;

		/// <summary>
		/// Set from StartExcel's argument and used by SaveFile as the save path.
		/// </summary>
		private			string						_mstrXLSFileFullName					= "" ;
		/// <summary>
		/// StartExcel reads this when it names the added sheet; changing WorkSheetName afterwards
		/// does not rename that sheet.
		/// </summary>
		private			string						_mstrWorkSheetName						= "MyWkShtName" ;

		/// <summary>
		/// Win32 call that returns the id of the process that owns a window; StartExcel uses it as
		/// a fallback.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId) ;
		#endregion

		#region Constructor(s)
		/********************************************************************************
		* Constructor: - Default.
		* Arguments  : - None.
		* 
		* Returns	 : - Nothing.
		*********************************************************************************/
		public ExcelClass()
		{
		}
		#endregion

		#region Public Methods & Properties
		#region Public Methods

		/********************************************************************************
		 * Method Name : - StartExcel.
		* Arguments  : - string XLSFileFullName.
		* 
		* Returns	 : - Void.
		 *********************************************************************************/
		public void StartExcel(string XLSFileFullName)
		{


			_mExcelApp			= new Microsoft.Office.Interop.Excel.Application();

			if(_mExcelApp == null)
			{
				throw new Exception("Unable to Start Microsoft Excel") ;
			}
			
			_mstrXLSFileFullName = XLSFileFullName ;

			// Visibility comes from ExcelVisible as it was set before this call; the window is
			// minimized in both cases.
			_mExcelApp.Visible	= _mblnExcelVisible ;
			_mExcelApp.WindowState	= Microsoft.Office.Interop.Excel.XlWindowState.xlMinimized;
			// xlWBATWorksheet creates a workbook that holds a single worksheet.
			_mWorkbook			= _mExcelApp.Workbooks.Add(
				Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet) ;
	
			
			// With no Before or After argument, Excel inserts the new sheet ahead of the active
			// one, so the template's sheet becomes Sheets[2], which AddQueryDetails uses.
			_mWorkSheet			= _mWorkbook.Worksheets.Add(
				System.Type.Missing,System.Type.Missing,System.Type.Missing,System.Type.Missing) ;

			_mWorkSheet.Name	= _mstrWorkSheetName ;
			// Applies only to workbooks created after this point, not to the one just built.
			_mExcelApp.SheetsInNewWorkbook = 1;

			_mWorkSheet.Activate();	

			// The process id is found by matching each process's main window handle to Excel's
			// window handle; if nothing matches, the id is taken from the owner of Excel's window.
			System.Diagnostics.Process[]	myPsProcess					= System.Diagnostics.Process.GetProcesses() ;
			for (int index = 0 ; index <= myPsProcess.GetUpperBound(0) ; index++)
			{	
				// Hwnd is an int and MainWindowHandle is an IntPtr, so both are compared as
				// strings; the first process whose main window matches Excel's window supplies the
				// id.
				if (myPsProcess[index].MainWindowHandle.ToString() == _mExcelApp.Hwnd.ToString())
				{
					_mExcelPID		= myPsProcess[index].Id ;
					return ;
				}
			}
			int intOwnerPID = 0 ;
			// Reached only when no main window matched; the owner of Excel's window gives the id
			// instead.
			GetWindowThreadProcessId(new IntPtr(_mExcelApp.Hwnd), out intOwnerPID) ;
			_mExcelPID		= intOwnerPID ;

			
		}


		/********************************************************************************
		* Method Name : - StopExcel.
		* Arguments  : - None.
		* 
		* Returns	 : - Void.
		 *********************************************************************************/
		public void StopExcel()
		{
			// Ends the session that StartExcel began; afterwards _mExcelApp is null, so StartExcel
			// must run again before any method that uses it.
			System.Diagnostics.Process			myPsProcess = null ;
			
			// If Quit or the release throws, the finally block still clears the reference and
			// tries the kill, and then the exception propagates.
			try
			{
				_mExcelApp.Quit() ;

				System.Runtime.InteropServices.Marshal.ReleaseComObject(_mExcelApp) ;
			}
			finally
			{
				_mExcelApp = null ;

				// Scans for the id recorded by StartExcel and kills that process only if it is
				// named EXCEL and still running, so an id now used by another program is left
				// alone.
				System.Diagnostics.Process[]	myPsProcesses					= System.Diagnostics.Process.GetProcesses() ;

				myPsProcess										= null;
				try
				{
					for ( int index = 0 ; index <= myPsProcesses.GetUpperBound(0) ; index++ )
					{
						if (myPsProcesses[index].Id == _mExcelPID)
						{
							myPsProcess								= myPsProcesses[index] ;
							break ;
						}
					}

					// Errors from reading the process name or from killing it are swallowed, so
					// shutdown still finishes.
					try
					{
						if (myPsProcess != null)
						{
							if (myPsProcess.ProcessName.ToUpper() == "EXCEL"
								&& !myPsProcess.HasExited)
							{
								myPsProcess.Kill() ;
							}

						}
					}
					catch
					{
						//ignore
					}
				}
				catch // No exceptions here...just keep going
				{
					//ignore
				}
			}

		}

		/********************************************************************************
		* Method Name : - AddRow.
		* Arguments  : - Tab delmited Data.
		* 
		* Returns	 : - Void
		 *********************************************************************************/
		public void AddRow(string TabDelimitedData)
		{
			string[]		saDelData		= TabDelimitedData.Split('\t') ;
			if(saDelData.Length == 0)
			{
				return ;
			}

			// Counts the 26-column blocks the fields span, to build the end column letters. For 30
			// fields, 26 < 30 gives intMod26 = 2, so the end is 'A' plus char(64 + 4) = 'D',
			// giving AD. For 26 fields intMod26 stays 1, which gives Z.
			int				intMod26		= 1 ;
			string			strRangeEnd		= "" ;
			for(; (intMod26 * 26) < saDelData.Length ; intMod26 ++)		
			{}

			if(intMod26 == 1)
			{
				strRangeEnd =  Convert.ToChar(64 + saDelData.Length).ToString() ;
			}
			else
			{
				strRangeEnd = Convert.ToChar(64 + intMod26 -1 ).ToString() ;
				strRangeEnd += Convert.ToChar(64 + (saDelData.Length - (intMod26 - 1) * 26 )).ToString() ;
			}

			// Spans column A to the end column on the current row, for example A3:AD3.
			string	strThisRange = "A" + _mintSheet1Row.ToString() + ":" +
				strRangeEnd + _mintSheet1Row.ToString() ;
			Microsoft.Office.Interop.Excel.Range	Range =  _mWorkSheet.get_Range(strThisRange,System.Type.Missing)  ;

			// The old contents are cleared and the range selected, so the paste starts at column A
			// of this row; Excel splits the tab-separated text across the cells.
			Range.ClearContents() ;
			Range.Select();

			// Replaces the clipboard's current contents. The false argument means the data is not
			// kept after this application exits. Clipboard calls need an STA thread.
			Clipboard.SetDataObject(TabDelimitedData , false) ;

			_mWorkSheet.Paste(System.Type.Missing,System.Type.Missing) ;
			// Reselects A1 so the selection does not stay on the pasted row.
			_mWorkSheet.Cells.get_Range("A1:A1",System.Type.Missing).Select();

			_mintSheet1Row++; 
		}


		/********************************************************************************
		* Method Name : - AddQueryDetails.
		* Arguments  : - Tab Delimented Details.
		* 
		* Returns	 : - Void.
		 *********************************************************************************/
		public void AddQueryDetails(string TabDelimitedData)
		{
			// Renames and activates the workbook's second sheet on every call.
			Microsoft.Office.Interop.Excel.Worksheet _mQueryDetailsSheet =
				(Microsoft.Office.Interop.Excel.Worksheet)_mWorkbook.Sheets[2] ;
			_mQueryDetailsSheet.Name	=	"Query Details" ;
			_mQueryDetailsSheet.Activate();

			string[]		saDelData		= TabDelimitedData.Split('\t') ;
			if(saDelData.Length == 0)
			{
				return ;
			}

			// Only a single letter is built: 3 fields give char(67) = 'C', and the first call
			// writes range A1:C1.
			string	strRangeEnd =  Convert.ToChar( 64 + saDelData.Length).ToString() ;
			string	strThisRange = "A" + _mintSheet2Row.ToString() + ":" +
								strRangeEnd + _mintSheet2Row.ToString() ;

			Microsoft.Office.Interop.Excel.Range	Range =  _mQueryDetailsSheet.get_Range(strThisRange,System.Type.Missing)  ;

			Range.ClearContents() ;
			Range.Select();

			Clipboard.SetDataObject(TabDelimitedData , false) ;

			_mQueryDetailsSheet.Paste(System.Type.Missing,System.Type.Missing) ;
			_mQueryDetailsSheet.Cells.get_Range("A1:A1",System.Type.Missing).Select();

			// Advances only this sheet's counter; AddRow's row is unaffected.
			_mintSheet2Row++; 
		}


		/********************************************************************************
		* Method Name : - PrintFile.
		* Arguments  : - None
		* 
		* Returns	 : - Void
		 *********************************************************************************/
		public void PrintFile()
		{
			// Alerts are turned off, then the active workbook prints one copy, with no preview, on
			// Excel's current active printer.
			_mExcelApp.DisplayAlerts	= false ;

			//Print Workbook
			((Microsoft.Office.Interop.Excel._Workbook)_mExcelApp.ActiveWorkbook)._PrintOut(System.Type.Missing,
				System.Type.Missing,1,false,
				_mExcelApp.ActivePrinter,System.Type.Missing,System.Type.Missing) ;
		}



		/********************************************************************************
		* Method Name : - SaveFile.
		* Arguments  : - None.
		* 
		* Returns	 : - Void.
		 *********************************************************************************/
		public void SaveFile()
		{
			// With alerts off, SaveAs writes over an existing file without prompting. The active
			// workbook is saved in XML Spreadsheet format to the path given to StartExcel.
			_mExcelApp.DisplayAlerts	= false ;
			((Microsoft.Office.Interop.Excel._Workbook)_mExcelApp.ActiveWorkbook).SaveAs(_mstrXLSFileFullName,
				Microsoft.Office.Interop.Excel.XlFileFormat.xlXMLSpreadsheet,System.Type.Missing,
				System.Type.Missing,System.Type.Missing,System.Type.Missing,
				Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,System.Type.Missing,
				System.Type.Missing,System.Type.Missing,System.Type.Missing,System.Type.Missing) ;
		}


		/********************************************************************************
		 * Method Name : - CloseExcel.
		* Arguments  : - None.
		* 
		* Returns	 : - Void.
		 *********************************************************************************/
		public void CloseExcel()
		{
			// Performs the same shutdown as StopExcel: it quits and releases the application, then
			// kills the recorded process if that process is still an EXCEL process, and leaves the
			// application reference null.
			System.Diagnostics.Process			myPsProcess = null ;
			
			try
			{
				_mExcelApp.Quit() ;

				System.Runtime.InteropServices.Marshal.ReleaseComObject(_mExcelApp) ;
			}
			finally
			{
				_mExcelApp = null ;

				System.Diagnostics.Process[]	myPsProcesses					= System.Diagnostics.Process.GetProcesses() ;

				myPsProcess										= null;
				try
				{
					for ( int index = 0 ; index <= myPsProcesses.GetUpperBound(0) ; index++ )
					{
						if (myPsProcesses[index].Id == _mExcelPID)
						{
							myPsProcess								= myPsProcesses[index] ;
							break ;
						}
					}

					try
					{
						if (myPsProcess != null)
						{
							if (myPsProcess.ProcessName.ToUpper() == "EXCEL"
								 && !myPsProcess.HasExited)
							{
								myPsProcess.Kill() ;
							}
							
						}
					}
					catch
					{
						//ignore
					}
				}
				catch // No exceptions here...just keep going
				{
					//ignore
				}
			}
		}

		#endregion

		#region Public Properties
		

		/********************************************************************************
		* Property Name : - XLSFileFullName 
		* Arguments  : - None.
		* 
		* Returns	 : - string: XLSFileFullName
		 *********************************************************************************/
		public string XLSFileFullName
		{
			// Read-only; only StartExcel sets the value.
			get
			{
				return	_mstrXLSFileFullName ;
			}
		}


		/********************************************************************************
		 * Property Name : - WorkSheetName.
		 * Arguments  : - None.
		 * 
		 * Returns	 : - string: WorkSheetName.
		 *********************************************************************************/
		public string WorkSheetName
		{
			// Takes effect only at the next StartExcel.
			set
			{
				_mstrWorkSheetName = value ;
			}

			get
			{
				return	_mstrWorkSheetName ;
			}
		}



		/********************************************************************************
		* Property Name : - Worksheet.
		* Arguments  : - None.
		* 
		* Returns	 : - Object: Worksheet.
		 *********************************************************************************/
		public Microsoft.Office.Interop.Excel.Worksheet Worksheet
		{
			// Replacing the sheet sends AddRow's output to that sheet, and its row counter is not
			// reset.
			set
			{
				_mWorkSheet		= value ;
			}

			get
			{
				return _mWorkSheet ;
			}
		}


		/********************************************************************************
		 * Property Name : - Workbook.
		 * Arguments  : - None.
		 * 
		 * Returns	 : - Object: Workbook.
		 *********************************************************************************/
		public Microsoft.Office.Interop.Excel.Workbook Workbook
		{
			// AddQueryDetails uses the second sheet of whatever workbook is set here.
			set
			{
				_mWorkbook	= value ;
			}

			get
			{
				return	_mWorkbook ;
			}
		}

		/********************************************************************************
		* Property Name : - ExcelVisible
		* Arguments  : - None.
		* 
		* Returns	 : - bool: ExcelVisible.
		 *********************************************************************************/
		public bool ExcelVisible
		{
			// Applied only when StartExcel runs.
			set
			{
				_mblnExcelVisible		= value ;
			}

			get
			{
				return		_mblnExcelVisible ;
			}
		}

		/********************************************************************************
		 * Property Name : - ExcelApp.
		 * Arguments  : - None.
		 * 
		 * Returns	 : - Object: ExcelApp.
		 *********************************************************************************/
		public Microsoft.Office.Interop.Excel.Application ExcelApp
		{
			// Replacing the application does not change the recorded process id, so StopExcel and
			// CloseExcel still kill the process found at startup.
			set
			{
				_mExcelApp	= value ;
			}

			get
			{
				return _mExcelApp ;
			}
		}
		#endregion

		#endregion

	}
}
