using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace TqData3DVis
{
	/// <summary>
	/// Reading and writing of sample files, conversion of usage states between those in files and internal ones
	/// </summary>
	class TsvFileRdr
	{
		/// <summary>
		/// Maps a stored usage state to the internal one. A raw value of 0 or Calibration2 means
		/// calibration, both validation and both ignored codes collapse, and any other value
		/// becomes OtherFixed.
		/// </summary>
		public static StandardStates UsageState2Internal( OrigUsageStates origState )
		{
			StandardStates retVal;
			if ( (short) origState == 0 || origState == OrigUsageStates.Calibration2 )
				retVal = StandardStates.Calibration;
			else if ( origState == OrigUsageStates.Validation1 || origState == OrigUsageStates.Validation2 )
				retVal = StandardStates.Validation;
			else if ( origState == OrigUsageStates.Ignored1 || origState == OrigUsageStates.Ignored2 )
				retVal = StandardStates.Ignored;
			else retVal = StandardStates.OtherFixed;
			return retVal;
		}

		/// <summary>
		/// Read multiple samples from a single file
		/// </summary>
		/// <param name="fileName">File to read</param>
		/// <param name="hrdColumnParamTypes">types of columns in the file</param>
		/// <param name="hdrCompTitles">names of components</param>
		/// <param name="hdrComponents">names of the components values in colunns</param>
		/// <param name="strTitle">file title</param>
		/// <param name="lstSamples"></param>
		public static void LoadTQSamplesFromTextFile( string fileName, out SampleParamTypes[] hrdColumnParamTypes, out string[] hdrCompTitles, out string[] hdrComponents, out string strTitle, out List<CatSample> lstSamples )
		{
			char[] tabSep = new char[] { '\t' };
			lstSamples = new List<CatSample>();
			bool dataMoreThanOneBlockPerSample = false;
			Dictionary<SampleParamTypes, int> dctColumnIndices = new Dictionary<SampleParamTypes, int>();

			using ( StreamReader sr = new StreamReader( fileName ) )
			{
				int iCurBlockInx = -1;
				uint iCurBlockID = 0;

				//1st line: header version [0], number of header lines [1]

				string[] strbuf = sr.ReadLine().Split( tabSep );
				float headerVersion;
				int nHeaderLines;
				// First line must hold a parseable version within 0..1000 and a header line count
				// within 4..20; the four fixed header lines are read below, so fewer than 4 is
				// rejected.
				if ( strbuf.Length < 2 || ( !float.TryParse( strbuf[0], out headerVersion ) ) || ( !int.TryParse( strbuf[1], out nHeaderLines ) ) || headerVersion < 0 || headerVersion > 1000 || nHeaderLines < 4 || nHeaderLines > 20 )
					throw new FormatException( "Unrecognized header item in first line" );

				// The optional third item of the first line is the title; it is empty when absent.
				strTitle = strbuf.Length > 2 ? strbuf[2] : "";

				//2nd line = Titles for each component group
				hdrCompTitles = sr.ReadLine().Split( tabSep );

				//3rd line = The parameter types of each column.  We need to convert this to names.
				string[] paramStrings = sr.ReadLine().Split( tabSep );
				SampleParamTypes[] parameterTypes = new SampleParamTypes[paramStrings.Length];
				for ( int n = 0; n < paramStrings.Length; n++ )
				{
					SampleParamTypes spt = (SampleParamTypes) (short) Convert.ToInt32( paramStrings[n] );
					// Only the first column of each parameter type is indexed; later duplicates
					// keep their position in parameterTypes only.
					if ( !dctColumnIndices.ContainsKey( spt ) )
						dctColumnIndices.Add( spt, n ); //indices for each param type
					parameterTypes[n] = spt; //store original order
				}

				//4th line = # component names for each component.
				hdrComponents = sr.ReadLine().Split( tabSep );

				// Titles and parameter types must describe the same number of columns, since both
				// are indexed per column.
				if ( hdrCompTitles.Length != paramStrings.Length )
					throw new FormatException( "Unrecognized data format: components and types" );

				int nLine = 4;

				//Skip extra header lines up until the number indicated by the first header line
				for ( ; nLine < nHeaderLines; nLine++ )
					sr.ReadLine();



				List<SampleParamTypes> lstTQParams = new List<SampleParamTypes>();
				for ( int n = 0; n < parameterTypes.Length; n++ )
				{
					if ( parameterTypes[n] == SampleParamTypes.ConcentVal || parameterTypes[n] == SampleParamTypes.PCScoreVal )
						lstTQParams.Add( parameterTypes[n] );
				}

				int colIndOfFt;
				// Without a column of type 4, the per-block counter falls back to the running
				// sample index plus one.
				if ( !dctColumnIndices.TryGetValue( (SampleParamTypes) 4, out colIndOfFt ) )
					colIndOfFt = -1;

				int idx = 0;
				while ( ( !sr.EndOfStream ) )
				{
					nLine++;
					strbuf = sr.ReadLine().Split( tabSep );

					// Lines with an empty first field are skipped without counting as samples, so
					// idx stays dense.
					if ( strbuf != null && strbuf.Length > 0 && strbuf[0].Length > 0 )
					{
						if ( strbuf.Length != paramStrings.Length )
							throw new FormatException( "Unexpected data in line" + nLine.ToString() );

						int smplBlock = (int) Convert.ToInt32( strbuf[0] );
						// The first column is the block number, the counter comes from the type 4
						// column or from idx + 1.
						uint iCurBlockCnt = (uint) ( ( colIndOfFt != -1 ) ? Convert.ToInt32( strbuf[colIndOfFt] ) : idx + 1 );

						// Any decrease of block, or of counter within the same block, marks the
						// data as unsorted; the flag is sticky and triggers the final sort.
						dataMoreThanOneBlockPerSample |= ( ( smplBlock < iCurBlockInx ) || ( smplBlock == iCurBlockInx && iCurBlockCnt < iCurBlockID ) );
						iCurBlockInx = smplBlock;
						iCurBlockID = iCurBlockCnt;

						float[] fltTQParams = new float[lstTQParams.Count];
						int iTqParams = 0;

						StandardTypes sttipe = StandardTypes.Normal;
						StandardStates sttstat = StandardStates.Calibration;
						OrigUsageStates origState = OrigUsageStates.Calibration1;
						string smpTxt = "";
						string smpDesc = "";
						// Column 0 is the block number, so parsing of typed values starts at
						// column 1.
						for ( int cpar = 1; cpar < parameterTypes.Length; cpar++ )
						{
							switch ( parameterTypes[cpar] )
							{
								case SampleParamTypes.PCScoreVal:
								case SampleParamTypes.ConcentVal:
									// Values are stored in the column order of ConcentVal and
									// PCScoreVal columns, matching lstTQParams.Count.
									fltTQParams[iTqParams++] = System.Convert.ToSingle( strbuf[cpar] );
									break;
								case SampleParamTypes.SampleType:
									sttipe = (StandardTypes) System.Convert.ToInt16( strbuf[cpar] );
									break;
								case SampleParamTypes.StdTitle:
									smpTxt = strbuf[cpar].Trim();
									break;
								case SampleParamTypes.SampleDescr:
									smpDesc = strbuf[cpar].Trim();
									break;

								case SampleParamTypes.OrigUsageState: //this defines new value
									origState = (OrigUsageStates) System.Convert.ToInt16( strbuf[cpar] );
									sttstat = UsageState2Internal( origState );
									break;
							}
						}//per parameter

						// idx is the sample's position in file order, kept so that saving can
						// restore that order after sorting.
						lstSamples.Add( new CatSample( idx, smplBlock, iCurBlockCnt, fltTQParams, sttipe, sttstat, origState, smpTxt, smpDesc ) );
						idx++;
					}
				}//per line

				hrdColumnParamTypes = parameterTypes;

				if ( dataMoreThanOneBlockPerSample )
					lstSamples.Sort();
			}//using	
		}

		/// <summary>
		/// Saves modified usage states - e.g. to comply to method development input requirement
		/// </summary>
		/// <param name="arrSamples"></param>
		public static void SaveModTQSamplesToTextFile( string fileName, CatSample[] arrSamples )
		{
			// An empty or null array writes nothing, so the target file is left untouched.
			if ( arrSamples == null || arrSamples.Length == 0 ) return;

			//save state is evaludated w.r.t. original order index so that it would not mess-up with mixed up structure
			List<WriteRec> lstWrite = new List<WriteRec>();

			OrigUsageStates origUsageState;
			foreach ( CatSample cSmpl in arrSamples )
			{
				origUsageState = cSmpl.OrigUsageState;
				switch ( cSmpl.SampleState )
				{
					case StandardStates.Ignored:
						// An original code already in the matching internal group is kept;
						// otherwise the first code of that group is written.
						if ( origUsageState != OrigUsageStates.Ignored1 && origUsageState != OrigUsageStates.Ignored2 ) origUsageState = OrigUsageStates.Ignored1;
						break;

					case StandardStates.Calibration:
						// Raw value 0 counts as calibration, as in UsageState2Internal, so it is
						// kept rather than replaced by Calibration1.
						if ( (short) origUsageState != 0 && origUsageState != OrigUsageStates.Calibration2 ) origUsageState = OrigUsageStates.Calibration1;
						break;
					case StandardStates.Validation:
						if ( origUsageState != OrigUsageStates.Validation1 && origUsageState != OrigUsageStates.Validation2 ) origUsageState = OrigUsageStates.Validation1;
						break;

					case StandardStates.OtherFixed:
						break;
				}//switch
				lstWrite.Add( new WriteRec( cSmpl.OrigOrderIndx, cSmpl.SampleIndx, cSmpl.StandardType, origUsageState ) );
			}//for sample
			// Sorting by original order index writes records in the order the samples were read,
			// whatever order the array has.
			lstWrite.Sort();

			//after sorting, do actual write
			using ( StreamWriter sw = new StreamWriter( fileName ) )
			{
				foreach ( WriteRec wr in lstWrite )
				{
					sw.WriteLine( wr.GetLine() );
				}
				sw.Close();
			}
		}

		/// <summary>
		/// Helper structure for writing data
		/// </summary>
		private struct WriteRec : IComparable<WriteRec>
		{
			public int _indx;
			public uint _sampId;
			public ushort _sampType;
			public ushort _sampUsageState;

			public WriteRec( int indx, uint sampId, StandardTypes type, OrigUsageStates usageState )
			{
				_indx = indx;
				_sampId = sampId;
				// Casts through short so the enum value is stored as its 16 bit pattern.
				_sampType = (ushort) (short) type;
				_sampUsageState = (ushort) (short) usageState;
			}

			/// <summary>
			/// Sorts by the original order index
			/// </summary>
			/// <param name="other"></param>
			/// <returns></returns>
			public int CompareTo( WriteRec other )
			{
				return this._indx.CompareTo( other._indx );
			}

			public string GetLine()
			{
				// Output line is sample id, type and usage state separated by tabs.
				StringBuilder sb = new StringBuilder( this._sampId.ToString() );
				sb.Append( '\t' );
				sb.Append( this._sampType.ToString() );
				sb.Append( '\t' );
				sb.Append( this._sampUsageState.ToString() );
				return sb.ToString();
			}
		}
	}
}
