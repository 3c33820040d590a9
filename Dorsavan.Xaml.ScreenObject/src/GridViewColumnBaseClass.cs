/*
 * Holds the design-time settings of a grid column: database connection details, the table, column
 * and ID names, query text for filling a list, and caption, tooltip and status bar text. Each
 * property is a get/set pair over a private backing field with no logic of its own, so a value
 * comes back exactly as it was assigned. The attributes on each property set how a property grid
 * groups, describes and edits it. Nothing in the class reads these settings, so any use of them
 * rests with the code that reads them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Dorsavan.Global;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.TypeConverter;


namespace Dorsavan.Xaml.ScreenObject
{
	/// <summary>
	/// Designer-facing base for grid columns. The settings are plain CLR properties, not dependency
	/// properties. They can be set in XAML but cannot be binding targets, and their setters raise
	/// no change notification.
	/// </summary>
	public abstract class GridViewColumnBaseClass : ControlGridViewColumnBaseClass
	{
		#region Member Variables
		Dorsavan.Global.GlobalMethodClass GlobalMethod = new Dorsavan.Global.GlobalMethodClass();
		Dorsavan.Xaml.Global.GlobalMethodClass GlobalMethodWindows = new Dorsavan.Xaml.Global.GlobalMethodClass();

		EventHandlerClass eventHandler = new EventHandlerClass();

		/// <summary>
		/// Each string setting starts out equal to its DefaultValue. The property grid then shows
		/// untouched values as defaults and offers a reset only after an edit.
		/// </summary>
		[Browsable(true)]
		[Category("Database")]
		[Description("Database table column.")]
		[DefaultValue("")]
		public string PropColumn
		{
			// The getter and setter pass the field through with no null check or trimming, so a
			// null assigned from code is returned as null and not as the initial empty string.
			get { return sColumn; }
			set { sColumn = value; }
		}
		string sColumn = "";

		/// <summary>
		/// Every connection setting shares the Database category, so the grid lists server,
		/// database, brand, user, password and timeout together.
		/// </summary>
		[Browsable(true)]
		[Category("Database")]
		[Description("Database name.")]
		[DefaultValue("")]
		public string PropDatabase
		{
			get { return sDatabase; }
			set { sDatabase = value; }
		}
		string sDatabase = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("Database brand.")]
		[DefaultValue("")]
		public string PropDatabaseBrand
		{
			get { return sDatabaseBrand; }
			set { sDatabaseBrand = value; }
		}
		string sDatabaseBrand = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("The form database table ID column.")]
		[DefaultValue("")]
		public string PropFormIDColumn
		{
			// The form ID column and form table are stored apart from PropIDColumn and PropTable,
			// so a column can name both its own table and the table of its form.
			get { return sFormIDColumn; }
			set { sFormIDColumn = value; }
		}
		string sFormIDColumn = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("The database table associated with the form.")]
		[DefaultValue("")]
		public string PropFormTable
		{
			get { return sFormTable; }
			set { sFormTable = value; }
		}
		string sFormTable = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("The database table ID column.")]
		[DefaultValue("")]
		public string PropIDColumn
		{
			get { return sIDColumn; }
			set { sIDColumn = value; }
		}
		string sIDColumn = "";

		[Browsable(true)]
		[Category("Behavior")]
		[Description("Indicate whether the text box is editable. This used by buttons to check whether")]
		[DefaultValue("")]
		public bool PropIsEditable
		{
			// The field starts as false, so a column is not editable unless a designer or code
			// sets this.
			get { return isEditable; }
			set { isEditable = value; }
		}
		bool isEditable = false;

		[Browsable(true)]
		[Category("Behavior")]
		[Description("Indicate whether the text box is required.")]
		[DefaultValue("")]
		public bool PropIsRequired
		{
			// The field starts as false. Nothing here enforces it, so any check for a missing
			// value is left to the code that reads it.
			get { return isRequired; }
			set { isRequired = value; }
		}
		bool isRequired = false;

		/// <summary>
		/// Kept as a string and edited through TypeConverterBooleanClass in the property grid.
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Indicate whether this list box allows multiple selection.")]
		[DefaultValue("None")]
		[TypeConverter(typeof(TypeConverterBooleanClass))]
		public string PropMultiple
		{
			// The boolean converter only shapes editing in the property grid. Assignment from XAML
			// or code bypasses it and can store any string, including the initial empty one.
			get { return sMultiple; }
			set { sMultiple = value; }
		}
		string sMultiple = "";

		[Browsable(true)]
		[Category("Behavior")]
		[Description("The text displayed in the list box for an item whose value is zero.")]
		[DefaultValue("")]
		public string PropNullSubstitute
		{
			get { return sNullSubstitute; }
			set { sNullSubstitute = value; }
		}
		string sNullSubstitute = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("The order clause used when populating the list box.")]
		[DefaultValue("")]
		public string PropOrder
		{
			// The order and where clauses are kept as raw text, and nothing here joins them with
			// PropTable into a query.
			get { return sOrder; }
			set { sOrder = value; }
		}
		string sOrder = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("Database password.")]
		[DefaultValue("")]
		public string PropPassword
		{
			get { return sPassword; }
			set { sPassword = value; }
		}
		string sPassword = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("Database server name.")]
		[DefaultValue("")]
		public string PropServer
		{
			get { return sServer; }
			set { sServer = value; }
		}
		string sServer = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("Database SQL statement declaration.")]
		[DefaultValue("")]
		public string PropSqlStatement
		{
			// The SQL statement and the stored procedure are independent fields, so setting one
			// leaves the other as it was.
			get { return sSqlStatement; }
			set { sSqlStatement = value; }
		}
		string sSqlStatement = "";

		[Browsable(true)]
		[Category("Behavior")]
		[Description("StatusBar text.")]
		[DefaultValue("")]
		public string PropStatusBarText
		{
			// The status bar text and its default are separate fields with no fallback between
			// them. An empty PropStatusBarText does not return the default.
			get { return sStatusBarText; }
			set { sStatusBarText = value; }
		}
		string sStatusBarText = "";

		[Browsable(true)]
		[Category("Behavior")]
		[Description("StatusBar default text.")]
		[DefaultValue("")]
		public string PropStatusBarTextDefault
		{
			get { return sStatusBarTextDefault; }
			set { sStatusBarTextDefault = value; }
		}
		string sStatusBarTextDefault = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("Database stored procedure declaration.")]
		[DefaultValue("")]
		public string PropStoredProcedure
		{
			get { return sStoredProcedure; }
			set { sStoredProcedure = value; }
		}
		string sStoredProcedure = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("Database table name.")]
		[DefaultValue("")]
		public string PropTable
		{
			get { return sTable; }
			set { sTable = value; }
		}
		string sTable = "";

		/// <summary>
		/// Kept as a string, so an unset timeout is the initial empty value rather than a number.
		/// TypeValidateStringToIntClass handles entry in the grid.
		/// </summary>
		[Browsable(true)]
		[Category("Database")]
		[Description("Database timeout period.")]
		[DefaultValue("")]
		[TypeConverter(typeof(TypeValidateStringToIntClass))]
		public string PropTimeout
		{
			// The integer converter applies only in the property grid. Code that reads this value
			// must parse it and handle empty or non-numeric text.
			get { return sTimeout; }
			set { sTimeout = value; }
		}
		string sTimeout = "";

		[Browsable(true)]
		[Category("Behavior")]
		[Description("Description of the text box.")]
		[DefaultValue("")]
		public string PropTitle
		{
			get { return sTitle; }
			set { sTitle = value; }
		}
		string sTitle = "";

		[Browsable(true)]
		[Category("Behavior")]
		[Description("ToolTip text.")]
		[DefaultValue("")]
		public string PropToolTipText
		{
			// The tooltip text is only stored here, and nothing in the class assigns it to a
			// visual element.
			get { return sToolTipText; }
			set { sToolTipText = value; }
		}
		string sToolTipText = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("Database user name.")]
		[DefaultValue("")]
		public string PropUser
		{
			get { return sUser; }
			set { sUser = value; }
		}
		string sUser = "";

		[Browsable(true)]
		[Category("Database")]
		[Description("The where clause used to populate the list box.")]
		[DefaultValue("")]
		public string PropWhere
		{
			// Like PropOrder, this is kept verbatim, so any leading keyword or spacing must be
			// supplied by whoever reads and assembles the query.
			get { return sWhere; }
			set { sWhere = value; }
		}
		string sWhere = "";
	#endregion

		#region Constructor
		/// <summary>
		/// Does no setup of its own. All state comes from the field initializers above.
		/// </summary>
		public GridViewColumnBaseClass() : base() { }

		void PopulateListBox()
		{
		}
		#endregion
	}
}
