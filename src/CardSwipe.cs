using System;
using System.Windows.Forms;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns
{
	public class CardSwipe: cyviRix.Prm.Client.Interfaces.IAddInCardReader
	{

		#region Declarations
		// the end of story death to an input device
		public const string EOS  = "?";

		// beginning of stream to the card reader
		public const string BOS = "%B";

		// denotes the beginning of the last name
		private const string NAM = "^";
		// denotes the beginning of the first name is found after
		private const string NAMSEP = @"/";
		// end of title 1 in the header
		private const string EOT1 = "?;";
		// end of header before password/account no.
		private const string EOA = "=";
		
		//internal variables
		private int lnameptr;
		private int fnameptr;
		private int eonameptr;
		private int acctptr;
		private int expdateptr;
		private int track1ptr;
		private int track2ptr;
		private int eoaptr;
		private int bosptr;
		private int eosptr;
		
		// swipeText is the contents of the Swipe..(the read card method) we strip
		//the contents and place parse the data into fields (or any new object of 
		// your choice)
		private string swipedText;
		
		private string m_LastName;
		private string m_FirstName;
		private string m_ExpirationDate;
		private string m_ExpirationYear;
		private string m_ExpirationMonth;
		private string m_AccountNo;
		private string m_Track1;
		private string m_Track2;
		/// <summary> 
		/// Controls if we are done reading the card swipe and the swipe is successful
		/// </summary>
		private bool m_Done;
		#endregion

		#region Class Constructors & Destructors

		public CardSwipe()
		{
			clearSwipeText();
			clearFields();
			resetPointers();
			Done=false;
		}

		public void Dispose()
		{
		}

		#endregion


		#region Properties

		public string LastName
		{
			get{ return m_LastName;}
			set
			{
				if(value == null)
				{
					m_LastName = "";
				}
				else
					m_LastName = value;
			}
		} 

		public string FirstName
		{
			get{ return m_FirstName;}
			set
			{
				if(value == null)
				{
					m_FirstName = "";
				}
				else
					m_FirstName = value;
			}
		} 

		public string ExpirationDate
		{
			get{ return m_ExpirationDate;}
			set
			{
				if(value == null)
				{
					m_ExpirationDate = "";
				}
				else
					m_ExpirationDate = value;
			}
		} 

		public string ExpirationYear
		{
			get{ return m_ExpirationYear;}
			set
			{
				if(value == null)
				{
					m_ExpirationYear = "";
				}
				else
					m_ExpirationYear = value;
			}
		} 

		public string ExpirationMonth
		{
			get{ return m_ExpirationMonth;}
			set
			{
				if(value == null)
				{
					m_ExpirationMonth = "";
				}
				else
					m_ExpirationMonth = value;
			}
		} 

		public string AccountNo
		{
			get{ return m_AccountNo;}
			set
			{
				if(value == null)
				{
					m_AccountNo = "";
				}
				else
					m_AccountNo = value;
			}
		} 

		public string Track1
		{
			get{ return m_Track1;}
			set
			{
				if(value == null)
				{
					m_Track1 = "";
				}
				else
					m_Track1 = value;
			}
		} 

		public string Track2 
		{
			get{ return m_Track2;}
			set
			{
				if(value == null)
				{
					m_Track2 = "";
				}
				else
					m_Track2 = value;
			}
		} 
	
		public bool Done 
		{
			get{ return m_Done;}
			set
			{
				if (value == true)
				{
					m_Done = true;
				}
				else
					m_Done = false;
			}
		} 
		#endregion

		#region Support Methods

		private void clearSwipeText()
		{
			swipedText = "";
		}

		private void clearFields()
		{
			this.LastName = "";
			this.FirstName = "";
			this.ExpirationDate = "";
			this.AccountNo = "";
			this.Track1 = "";
			this.Track2 = "";
		}

		/// <summary>
		/// resets the pointers
		/// </summary>
		private void resetPointers()
		{
			this.lnameptr = 0;
			this.fnameptr = 0;
			this.eonameptr = 0;
			this.expdateptr = 0;
			this.acctptr = 0;
			this.track1ptr = 0;
			this.track2ptr = 0;
			this.eoaptr = 0;
			this.bosptr = 0;
		}
		#endregion

		public bool readCard(string ch, object obj)
		{
			TextBox activeControl = new TextBox();
			swipedText += ch;

			//test for beginning and ending of header
			//had to change last test of "?;" to "?" ... need to check this
			int startpos = swipedText.IndexOf(BOS);
			int endpos = swipedText.LastIndexOf(EOS);
			int testpos = swipedText.IndexOf(EOT1);

			if (startpos >= 0 && (testpos>0) && endpos>testpos)
			{
				if (!parseData(swipedText))
					return false;
				System.Windows.Forms.SendKeys.Flush();
				clearSwipeText(); // may want to do this outside if not modal
				
				resetPointers();
				Done = true;
				// this is for multiple swipes (what about lock focus)
				return true;
			}
			return false;

		}


		private bool parseData(string sw)
		{
			try
			{

				this.lnameptr = sw.IndexOf(NAM);


				this.fnameptr = sw.IndexOf(NAMSEP);
				this.eonameptr = sw.LastIndexOf(NAM);

				//sometimes ... there is no "/"
				if(this.fnameptr<0)
				{
					this.fnameptr = this.eonameptr ;
				}

				this.bosptr = sw.IndexOf(BOS);
				this.acctptr = (this.bosptr+2);
				this.track2ptr=sw.IndexOf(EOT1)+2;
				this.track1ptr = this.acctptr - 1;
				this.eosptr=sw.LastIndexOf(EOS);
				this.eoaptr = this.lnameptr;
				this.expdateptr = this.eoaptr;

				if(this.fnameptr>0 && this.lnameptr>0 && this.fnameptr!=this.eonameptr)
				{
					this.LastName = sw.Substring(this.lnameptr+1,this.fnameptr - this.lnameptr-1);
					this.FirstName = sw.Substring(this.fnameptr+1, this.eonameptr - this.fnameptr-1);
				}
				//sometimes ... there is no "/" for the first name
				else if (this.lnameptr>0)		
				{
					this.LastName = sw.Substring(this.lnameptr+1,this.eonameptr - this.lnameptr-1);
					this.FirstName = "";
				}
				
				if (this.acctptr>0 && this.eoaptr>this.acctptr) 
				{
					this.AccountNo = sw.Substring(this.acctptr, (this.eoaptr-this.acctptr)); 
				}

				if (this.eonameptr > 0) 
				{
					//expiration date is yymm
					this.ExpirationYear = sw.Substring(this.eonameptr+1, 2);
					this.ExpirationMonth = sw.Substring(this.eonameptr+3, 2);
					this.ExpirationDate = sw.Substring(this.eonameptr+3, 2) + "/" + sw.Substring(this.eonameptr+1, 2);
				}
				if (this.track2ptr > 0) //this is required for Track1 logic
				{
					this.Track1 = sw.Substring(this.track1ptr, this.track2ptr - this.track1ptr - 2); 
					if (this.eosptr > this.track2ptr) 
					{
						this.Track2 = sw.Substring(this.track2ptr,this.eosptr - this.track2ptr);
					}
					else 
					{
						this.Track2 = "";
					}
				}
				else if (this.track1ptr > 0) //this is required for Track2 logic
				{
					this.Track1 =  sw.Substring(this.track1ptr, this.eosptr - 1);
					this.Track2 = "";
				}
			}
			catch(Exception)
			{
				//for any error handling
				reset();
				return false;
			}
			
			return true;
		}

		public void reset()
		{
			clearSwipeText();
			resetPointers();
			Done = false;
		}

	}



}
