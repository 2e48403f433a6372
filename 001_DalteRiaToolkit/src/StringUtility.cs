using System;
using System.Windows.Forms;


namespace DalteRia.Toolkit
{
	public class StringUtility
	{
		public class SearchedKeyword
		{
			public string		strKeyword;
			public SearchTypeE	eSearchType;

			public SearchedKeyword( string str, SearchTypeE eType )
			{
				strKeyword = str;
				eSearchType = eType;
			}

		}

		public enum  SearchTypeE
		{
			SK_NONE = 0x0000,
			SK_IGNORE_CASE = 0x0001,
			SK_NOT_IN_DOUBLE_QUOTE = 0x0002,
			SK_NOT_IN_SIMPLE_QUOTE = 0x0004,
			SK_NOT_IN_PARENTHESES = 0x0008,
			SK_BLANK_BEFORE = 0x0010,
			SK_BLANK_AFTER = 0x0020,
			SK_NON_ALNUM_AFTER = 0x0040,
			SK_NOT_IN_COMMENT = 0x0080,
			SK_EQUAL_AFTER = 0x0100,
			SK_NON_ALNUM_BEFORE = 0x0200,
			OutsideString = SK_NOT_IN_SIMPLE_QUOTE | SK_NOT_IN_DOUBLE_QUOTE
		};

		/// <summary>
		/// return true if the char is blanck.
		/// </summary>
		public static bool IsBlank( char cChr )
		{
			return cChr == ' ' || cChr == '\t' || cChr == '\n' || cChr == '\r';
		}

		/// <summary>
		/// return the first char index after the blank characters
		/// start index is inclusive.
		/// </summary>
		public static int SkipBlank( string str, int iStartPos )
		{
			int iStrLen = str.Length;

			while( iStartPos < iStrLen && IsBlank( str[iStartPos] ))
			{
				iStartPos ++;
			}

			return iStartPos;
		}

		/// <summary>
		/// Find keyword in a string 
		/// start pos is inclusive and the function return the position after the found keyword
		/// eFindType is a combinaison of different advanced search characteristics.
		/// This function could be used to search the 'end' keyword in a yaw file if :
		/// 1 - end word must be found as a complete word... not as part of a '$end' for instance
		/// 2 - need to test precendant or next carac to see if it is a ' ' or a some specifics keyword
		/// 3 - ignore the found 'end' word if it is between parentheses for instance
		/// 4 - ignore the 'end' word if it is stored in a string.
		/// 5 - ignore the case
		/// </summary>
		/// <param name="str">string to analyse</param>
		/// <param name="iStartPos">Index to begin the analyse</param>
		/// <param name="iKeywordPos">if keyword found, index of the keyword</param>
		/// <param name="strKeyword">word to find in the string</param>
		/// <param name="eSearchType">use the flags SK_* </param>
		/// <returns> index on the first non seached input, -1 if not found</returns>
		public static int StrFindKeyword(string str, int iStartPos, out int iKeywordPos, string strKeyword, SearchTypeE eSearchType )
		{
			int iStrLen;
			int iKeyLen;
			int iRes = -1;
			int i;

			bool	bStartOfString		= true;
			bool	bOpenDoubleQuote	= false;
			bool	bOpenSimpleQuote	= false;
			bool	bOpenComment		= false;
			int		iOpenParenthese		= 0;

			iKeywordPos = -1;

			iKeyLen = strKeyword.Length;

			iStrLen = str.Length;
			if( (eSearchType & SearchTypeE.SK_IGNORE_CASE ) != 0 )
			{
				strKeyword = strKeyword.ToUpper();
			}

			for( i = iStartPos;	iRes == -1 && i <= iStrLen - iKeyLen; i ++ )
			{
				bool	bFlag = false;

				// if we are not in comment
				if( !bOpenDoubleQuote && !bOpenSimpleQuote && !bOpenComment && iOpenParenthese == 0 )
				{
					if( (eSearchType & SearchTypeE.SK_IGNORE_CASE ) != 0 )
					{
						bFlag = ( str.Substring(i, iKeyLen).ToUpper() == strKeyword );
					}
					else
					{
						bFlag = ( str.Substring( i, iKeyLen ) == strKeyword );
					}

					if( bFlag )
					{
						if( ( eSearchType & SearchTypeE.SK_BLANK_BEFORE ) != 0 )
						{
							if( bStartOfString )
							{
								bFlag = false;
							}
							else
							{
								if( !IsBlank( str[i-1] ) )
								{
									bFlag = false;
								}
							}
						}

						if ( ( eSearchType & SearchTypeE.SK_BLANK_AFTER ) != 0 )
						{
							if( i + iKeyLen < iStrLen &&
								!IsBlank( str[i+iKeyLen] ) )
							{
								bFlag = false;

							}
						}
						
						if ( ( eSearchType & SearchTypeE.SK_NON_ALNUM_AFTER ) != 0 )
						{
							if( i + iKeyLen < iStrLen &&
								( Char.IsLetterOrDigit( str[i+iKeyLen] ) ||
								  str[i+iKeyLen] == '_'					) 
								)
							{
								bFlag = false;

							}
						}


						if ( ( eSearchType & SearchTypeE.SK_NON_ALNUM_BEFORE ) != 0 )
						{
							if( !bStartOfString )
							{
								if( Char.IsLetterOrDigit( str[i-1] ) ||
									str[i-1] == '_'					  )
								{
									bFlag = false;
								}
							}
						}
					}

				}//if not open.

				if( bFlag )
				{
					iKeywordPos = i;
					iRes = i + iKeyLen;
				}
				else
				{
					switch( str[i] )
					{
					case '\'':
						if ( ( eSearchType & SearchTypeE.SK_NOT_IN_SIMPLE_QUOTE ) != 0 &&
							 !bOpenDoubleQuote )
						{
							bOpenSimpleQuote = !bOpenSimpleQuote;
						}
						break;
					case '"':
						if ( ( eSearchType & SearchTypeE.SK_NOT_IN_DOUBLE_QUOTE ) != 0 &&
							 !bOpenSimpleQuote )
						{
							bOpenDoubleQuote = !bOpenDoubleQuote;
						}
						break;
					case '(':
						if ( ( eSearchType & SearchTypeE.SK_NOT_IN_PARENTHESES ) != 0 &&
							 !bOpenDoubleQuote && !bOpenSimpleQuote )
						{
							iOpenParenthese ++;
						}
						break;
					case ')':
						if ( ( eSearchType & SearchTypeE.SK_NOT_IN_PARENTHESES ) != 0 &&
							 !bOpenDoubleQuote && !bOpenSimpleQuote )
						{
							if( iOpenParenthese != 0 )
							{
								iOpenParenthese --;
							}
						}
						break;
					}

					// Test comment open or close
					if( ( i + 4 ) > str.Length )
					{

					}
					else
					{
						switch ( str.Substring(i, 4) )
						{
						case "<!--":
							if ( ( eSearchType & SearchTypeE.SK_NOT_IN_COMMENT ) != 0 && 
								 !bOpenDoubleQuote && !bOpenSimpleQuote )
							{
								bOpenComment = !bOpenComment;
							}
							break;
						}
					}

					if( ( i + 3 ) > str.Length )
					{

					}
					else
					{
						switch ( str.Substring(i, 3) )
						{
						case "-->":
							if ( ( eSearchType & SearchTypeE.SK_NOT_IN_COMMENT ) != 0 &&
								 !bOpenDoubleQuote && !bOpenSimpleQuote )
							{
								if( bOpenComment )
								{
									bOpenComment = !bOpenComment;
								}
							}
							break;
						}
					}
				}// IF not found


				bStartOfString = false;

			}//for

			return( iRes );

		}//end function

		/// <summary>
		/// This function is like StrFindKeyword but search first of multi string.
		/// </summary>
		/// <returns>return the char index after the first found keyword, -1 if not found</returns>
		public static int StrFindFirstOfMultiKeyword( string str, int iStartPos,
													  out int iKeywordPos, out int iKeywordFound,
													  SearchedKeyword[] keywordList )
		{
			int iPos = -1, iTmpPos, iTmpKeywordPos;

			iKeywordFound	= -1;
			iKeywordPos		= -1;

			int	i;
			for ( i = 0; i < keywordList.Length; i ++ )
			{
				iTmpPos = StrFindKeyword( str, iStartPos, out iTmpKeywordPos, 
										  keywordList[i].strKeyword, 
										  keywordList[i].eSearchType );
				
				// if found.
				if( iTmpPos != -1 )
				{
					if( iPos == -1 || iTmpKeywordPos < iKeywordPos ) 
					{
						iPos = iTmpPos;
						iKeywordPos = iTmpKeywordPos;
						iKeywordFound = i;
					}
				}
			}

			return( iPos );
		}

		public static void SetControlText( IApplication app, Control ctl)
		{
			string strName = "txt" + ctl.Name;

			if( app.IsAtomExist(strName, AtomType.PAT_TEXT) )
			{
				ctl.Text = app.GetAtomText( "txt" + ctl.Name, AtomType.PAT_TEXT);
			}

			foreach( Control child in ctl.Controls )
				SetControlText(app, child);
		}

		public static void SetControlText( IApplication app, Form frm)
		{
			string strName = "txt" + frm.Name;

			if( app.IsAtomExist(strName, AtomType.PAT_TEXT) )
			{
				frm.Text = app.GetAtomText( "txt" + frm.Name, AtomType.PAT_TEXT);
			}

			foreach( Control child in frm.Controls )
				SetControlText(app, child);
		}

    }//class
}//namespace
