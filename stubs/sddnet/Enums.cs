// Stand-in for the DalteRia runtime (sddnet): the enums, with every spelling the callers use.
// Spellings of one meaning are aliases of one value; spellings that meet in one switch of the
// callers keep values of their own. The web-service generators know the field kinds only under
// their storage spellings (a choice or a yes/no field stores a string), which are aliased here.
namespace DalteRia
{
	public enum AtomType
	{
		Effective = 0, PAT_TEXT = Effective, Literal = Effective, Text = Effective,
		Description = 1,
		Message = 2, AT_MESSAGE = Message,
		Gui = 3, ATOMTYPE_GUI = Gui,
		Aggregate = 4, PPA_AGGREGATE = Aggregate,
	}

	/// <summary>In the order of the wizards' language lists, whose indices are cast to it.</summary>
	public enum LanguageCode
	{
		Neutral = 0, French = 1, English = 2, sdLCenus = English, Spanish = 3, German = 4, Italian = 5,
	}

	public enum FieldType
	{
		String = 0, Char = String, Character = String, CharacterType = String,
		char_type = String, FIELD_ALPHA = String, sdFTString = String, Choice = String, Varchar = String,
		UpperString = 1, CHAR = UpperString,
		Memo = 2, ExtString = Memo, PPFT_THICK_STRING = Memo, WP_ANSI = Memo, sdFldText = Memo, StringType = Memo,
		Integer = 3, Int = Integer, int_type = Integer, SignedInt = Integer, NumericIntType = Integer,
		FT_INTEGER = Integer, sdFTInteger = Integer,
		Decimal = 4, decimal_type = Decimal, NumericDecimalType = Decimal, FT_DECIMAL = Decimal,
		Double = Decimal, FieldTypeDouble = Decimal, FieldTypeNumeric = Decimal, SignedAsciiFloat = Decimal,
		Date = 5, FIELD_DATE = Date, DATE = Date, date = Date, SqlDate = Date, FT_DATE = Date, DateTimesecType = Date,
		Time = 6, FIELD_TIME = Time, OTIME = Time, time = Time, FT_TIME = Time, AutoDateTimeType = Time,
		DateTime = 7, ODATIME = DateTime, timestamp = DateTime, DateTimeType = DateTime,
		FT_TIMESTAMP = DateTime, ProgressDatetime = DateTime,
		Boolean = 8, PPFT_BOOL = Boolean, FIELD_BOOLEAN = Boolean, BOOLEAN = Boolean, YesNoType = Boolean,
		bit_type = Boolean, UnicodeChar = Boolean,
		MultipleChoice = 10, PPFT_CHAR_SET = MultipleChoice, FIELD_ALPHA_MULTIPLE_CHOICE = MultipleChoice,
		CommaSepString = MultipleChoice, MultiListView = MultipleChoice, DataSetName = MultipleChoice, PhoneType = MultipleChoice,
		NVarchar = MultipleChoice,

		// Spellings with no field kind of their own in the sample.
		badmm = 100, real_type, smallint_type, tinyint_type, money, bigint_type, varchar, nchar_type,
		nvarchar, file_contents, PPFT_TRILEAN, PPFT_DIGIT_SET, SemiColSepString, INTERVAL_YM, INTERVAL_DT,
		FT_LONG, FT_FLOAT, FT_MONEY, FT_COMBODATE, FT_SUMMABLE, FT_SUBGROUP, FT_DBVALUE, FT_HIDDENDEP,
		FT_NINSTRINGOPAQUE, FT_NINSTAMTOPAQUE, FT_ACK, FT_UNICODEDBVALUE, FT_ORACLECLOB, Real, Float,
		RickText, FieldMask, FIELD_NUMERIC_MULTIPLE_CHOICE, FIELD_NUMERIC, MultiListRadio,
		ModifDateTimeType, AutoDateType,
		AutoDateTimesecType, ModifUserType, ActionCounterType, AutoCounterType, MoneyType, QuantityType,
		PercentageType, IdoDate, LogicalDate, TimeStamp, COBOLDateTime,
		SignedBinary, BinaryUInt8, UnsignedAsciiFloat, SignedCOBOLFloat, UnsignedCOBOLFloat,
		FileName, sdFldCollection, sdFldCollectionRef, sdFldRow, sdFldRowRef,
	}

	public enum CtlType
	{
		None = -1, sdCtlNone = None,
		Text = 0, PPCT_TEXT_BOX = Text, sdCtlText = Text, sdCtlEdit = Text,
		SimpleText = 15, sdCtlSimpleText = SimpleText,
		LongText = 1, sdCtlLongText = LongText,
		Dropdown = 2, PPCT_COMBO_BOX = Dropdown, CT_DPDL = Dropdown, PP_CTL_DROPDOWNLIST = Dropdown,
		sdCtlDropdown = Dropdown, sdCtlDropDownList = Dropdown,
		ListBox = 3, PPCT_LIST_BOX = ListBox, PP_CTL_LISTBOX = ListBox, sdCtlListbox = ListBox, sdCtlListBox = ListBox,
		Check = 4, PPCT_CHECK = Check, PP_CTL_CHECK = Check, sdCtlCheck = Check,
		Radio = 5, PPCT_RADIO = Radio, PP_CTL_RADIO = Radio, sdCtlRadio = Radio, sdCtlRadioButtonList = Radio,
		DateTime = 6, PPCT_CALENDAR = DateTime, CT_DATE = DateTime, sdCtlDateTime = DateTime,
		Label = 7, PPCT_LABEL = Label, PP_CTL_LABEL = Label,
		CheckBoxList = 8, sdCtlCheckBoxList = CheckBoxList,
		Integer = 9, sdCtlInteger = Integer,
		Decimal = 10, sdCtlDecimal = Decimal,
		FixedDecimal = 11, sdCtlFixedDecimal = FixedDecimal,
		Slider = 12, PPCT_SLIDER = Slider,
		UpDown = 13, PPCT_UPDOWN = UpDown,
		Progress = 14, PPCT_PROGRESS = Progress,
	}

	public enum LineState
	{
		Normal = 0, LS_NORMAL = Normal,
		Inserted = 1, LS_INSERTED = Inserted, New = Inserted, CREATED = Inserted,
		Updated = 2, UPDATED = Updated,
		Deleted = 3, LS_DELETED = Deleted, Delete = Deleted, LineStateDeleted = Deleted,
		NotUsed = 4, LS_NOTUSED = NotUsed,
	}

	public enum GroupType
	{
		Normal = 0, NORMAL_GROUP_TYPE = Normal, gtGROUP = Normal, Master = Normal, sdHorizontal = Normal,
		MasterChild = 1,
		sdViewTable = 2,
	}

	[System.Flags]
	public enum FieldOptions
	{
		None = 0, FIELD_NO_FLAG = None,
		NotNull = 1,
		IsPassword = 2, FIELD_IS_PASSWORD = IsPassword,
		PrimaryKey = 4,
		Selectable = 8,
		AutoUpdateDate = 2048,
	}

	public enum FldEvent
	{
		Value = 0, FLDEVT_EXIT = Value,
		Choice = 1, FLDEVT_CHOICE = Choice,
		State = 2, FLDEVT_ENABLE = State,
		Prompt = 3,
		Init = 4,
		Reset = 5,
	}

	public enum SqlOptimization
	{
		None = 0, Fastest = 1, sdSqlFast = Fastest, NoAutoKey = 2, NoResultSet = 4, FOR_UPDATE = 8,
	}

	public enum SetFieldOpt { None = 0, OPTION_NONE = None, SFO_DEFAULT = None, No = None }

	public enum ExtObject { Code = 0, eEngProcCodeGen = Code }

	public enum ChoiceType { PPCT_CONFIG = 0 }

	public enum CopyFieldOpt { Data = 0, CopyFieldInfo = 1, CopyFieldNoPrimaryKey = 2 }

	public enum DirType { sdTemplateHTMLDir = 0 }

	public enum ErrorLevel { Error = 0 }

	public enum EventState { Continue = 0, Cancel = 1, Abort = 2 }

	public enum FieldValidationErrorMask { OK = 0, POSSIBLY_OK = 1, Error = 2 }

	[System.Flags]
	public enum GroupInstFlag { None = 0, Save = 1, Fill = 2, Delete = 4, Insert = 8 }

	public enum HTMLGenOption { None = 0 }

	public enum HTMLScriptType { ComponentValidator = 0 }

	public enum ObjType { Application = 0 }

	public enum Placement { PPP_DOCKED = 0 }
}
