/*
 * Shows a race's finishing order and payouts by cloning the hidden template labels from the
 * designer into new labels, one per cell, stacked down the form. The Load handler reads the race
 * data from jvra and builds three sections in order: the first five finishers, then horses that
 * did not place and have an abnormality code, then payout rows. Payouts are laid out in two
 * columns that both start at the same y. The left column holds six bet types and the right holds
 * two. At the end the form's height is cut to fit the taller column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Umashi
{
	internal partial class PaidOut : Form
	{
		#region Properties
		/// <summary>
		/// Must be assigned before the form is shown, because the Load handler reads it and closes
		/// the form when it is null.
		/// </summary>
		public JVRA jvra;
		#endregion

		#region Constructor
		public PaidOut()
		{
			InitializeComponent();
		}
		#endregion

		#region Method
		// Genegral Functions

		Label CreateNewLabel( Label Template , int y , string text )
		{
			// Copies the template's X, colours, size, font and alignment, but not Visible, so the
			// new label shows while the template stays hidden. Setting Parent adds the label to
			// this form's Controls.
			return new Label()
			{
				Parent = this ,
				Location = new Point( Template.Location.X , y ) ,
				BackColor = Template.BackColor ,
				ForeColor = Template.ForeColor ,
				Size = Template.Size ,
				Font = Template.Font ,
				TextAlign = Template.TextAlign ,
				Text = text ,
			};
		}
		#endregion
		#region Event handler
		private void PaidOut_Load( object sender , EventArgs e )
		{
			// Without race data there is nothing to show, so the form closes itself straight away.
			if( jvra == null )
			{
				Close();
				return;
			}

			JVHR hr = jvra.jvhr;

			Label newLabel = null;
			// Rows start at the template row's y, which sits just below the header labels at y 9.
			int y = label1Order.Location.Y;
			int maxY = 0;

			// Horses with a placing order above zero are sorted by that order. Horses with order 0
			// are sorted by Umaban. A horse with a negative order falls into neither list.
			List<JVSE> rankin = ( from s in jvra.Horses where s.GetPlacingOrder() > 0 orderby s.GetPlacingOrder() select s ).ToList();
			List<JVSE> unfinishedHorses = ( from s in jvra.Horses where s.GetPlacingOrder() == 0 orderby s.Umaban select s ).ToList();

			for( int i = 0 ; i < rankin.Count ; i++ )
			{
				// Only placings 1 to 5 get a row. Each row moves y down by the label height plus
				// 3, so 23 + 3 = 26.
				if( rankin[i].GetPlacingOrder() > 0 && rankin[i].GetPlacingOrder() <= 5 )
				{
					newLabel = CreateNewLabel( label1Order , y , rankin[i].GetPlacingOrder().ToString() );
					newLabel = CreateNewLabel( label1WakuNo , y , rankin[i].Wakuban.ToString( "D1" ) );
					newLabel = CreateNewLabel( label1UmaNo , y , rankin[i].Umaban.ToString( "D2" ) );
					newLabel = CreateNewLabel( label1HorseName , y , rankin[i].HorseName );
					newLabel = CreateNewLabel( label1JockyName , y , rankin[i].Jockey.Name );
					if( rankin[i].GetPlacingOrder() == 1 )
					{
						// Assumes a time string of at least four characters, which is regrouped as
						// 1-2-1. For example, "1345" is shown as "1.34.5".
						string timeStr = rankin[i].Data.Time;
                        StringBuilder sb = new StringBuilder();
                        sb.Append(timeStr.Substring(0, 1));
                        sb.Append(".");
                        sb.Append(timeStr.Substring(1, 2));
                        sb.Append(".");
                        sb.Append(timeStr.Substring(3, 1));
                        newLabel = CreateNewLabel( label1Time , y , sb.ToString() );
					}
					else
					{
						// Horses below first place show margin text looked up from ChakusaCD
						// instead of a time.
						newLabel = CreateNewLabel( label1Time , y , JVData_Misc.GetChakusa( rankin[i].Data.ChakusaCD ) );
					}
					y += newLabel.Size.Height + 3;
				}
			}

			if( unfinishedHorses.Count > 0 )
			{
				// A 6-pixel gap separates this section from the finishers above.
				y += 6;
				for( int i = 0 ; i < unfinishedHorses.Count ; i++ )
				{
					// Horse n/finished
					if( unfinishedHorses[i].GetPlacingOrder() == 0 && unfinishedHorses[i].Data.IJyoCD != "0" )
					{
						// Only horses whose IJyoCD is not "0" get a row, with "×" in the order
						// column. Only the last label, the abnormality text in the time column, is
						// turned red.
						newLabel = CreateNewLabel( label1Order , y , "×" );
						newLabel = CreateNewLabel( label1WakuNo , y , unfinishedHorses[i].Wakuban.ToString( "D1" ) );
						newLabel = CreateNewLabel( label1UmaNo , y , unfinishedHorses[i].Umaban.ToString( "D2" ) );
						newLabel = CreateNewLabel( label1HorseName , y , unfinishedHorses[i].HorseName );
						newLabel = CreateNewLabel( label1JockyName , y , unfinishedHorses[i].Jockey.Name );
						newLabel = CreateNewLabel( label1Time , y , JVData_Misc.GetIjoKubun2( unfinishedHorses[i].Data.IJyoCD ) );
						newLabel.ForeColor = Color.Red;
						y += newLabel.Size.Height + 3;
					}
				}
			}

			// 払戻情報
			y += 6;
			// Remembered so the right-hand payout column can start level with the left one.
			int topOfPart2 = y;
			{
				// 単勝
				for( int i = 0 ; i < hr.Data.PayTansyo.Length ; i++ )
				{
					// A blank Umaban ends the list. Only the first row of a bet type shows its
					// name. Payout rows advance by height only, 21 pixels, with 3 pixels added
					// between bet types. "#,0" turns a Pay of "12345" into "12,345".
					if( hr.Data.PayTansyo[i].Umaban == "  " ) break;
					newLabel = CreateNewLabel( labelPaid1Group , y , i == 0 ? "単勝" : "" );
					newLabel = CreateNewLabel( labelPaid1No , y , hr.Data.PayTansyo[i].Umaban );
					newLabel = CreateNewLabel( labelPaid1Money , y , int.Parse( hr.Data.PayTansyo[i].Pay ).ToString( "#,0" ) );
					y += newLabel.Size.Height;
				}

				// 枠連
				y += 3;
				for( int i = 0 ; i < hr.Data.PayWakuren.Length ; i++ )
				{
					// Also stops on "00". The two-character code is split into single digits, so
					// "36" becomes "3-6".
					if( hr.Data.PayWakuren[i].Umaban == "  " || hr.Data.PayWakuren[i].Umaban == "00" ) break;
					newLabel = CreateNewLabel( labelPaid1Group , y , i == 0 ? "枠連" : "" );
                    newLabel = CreateNewLabel(labelPaid1No, y, hr.Data.PayWakuren[i].Umaban.Substring(0, 1) + "-" + hr.Data.PayWakuren[i].Umaban.Substring(1, 1));
					newLabel = CreateNewLabel( labelPaid1Money , y , int.Parse( hr.Data.PayWakuren[i].Pay ).ToString( "#,0" ) );
					y += newLabel.Size.Height;
				}

				// 馬連
				y += 3;
				for( int i = 0 ; i < hr.Data.PayUmaren.Length ; i++ )
				{
					if( hr.Data.PayUmaren[i].Kumi == "    " ) break;
					newLabel = CreateNewLabel( labelPaid1Group , y , i == 0 ? "馬連" : "" );
                    // The four-character Kumi is split into two-digit pairs, so "0305" becomes
                    // "03-05".
                    newLabel = CreateNewLabel(labelPaid1No, y, hr.Data.PayUmaren[i].Kumi.Substring(0, 2) + "-" + hr.Data.PayUmaren[i].Kumi.Substring(2, 2));
					newLabel = CreateNewLabel( labelPaid1Money , y , int.Parse( hr.Data.PayUmaren[i].Pay ).ToString( "#,0" ) );
					y += newLabel.Size.Height;
				}

				// 馬単
				y += 3;
				for( int i = 0 ; i < hr.Data.PayUmatan.Length ; i++ )
				{
					if( hr.Data.PayUmatan[i].Kumi == "    " ) break;
					newLabel = CreateNewLabel( labelPaid1Group , y , i == 0 ? "馬単" : "" );
                    newLabel = CreateNewLabel(labelPaid1No, y, hr.Data.PayUmatan[i].Kumi.Substring(0, 2) + "-" + hr.Data.PayUmatan[i].Kumi.Substring(2, 2));
					newLabel = CreateNewLabel( labelPaid1Money , y , int.Parse( hr.Data.PayUmatan[i].Pay ).ToString( "#,0" ) );
					y += newLabel.Size.Height;
				}

				// 三連複
				y += 3;
				for( int i = 0 ; i < hr.Data.PaySanrenpuku.Length ; i++ )
				{
					if( hr.Data.PaySanrenpuku[i].Kumi == "      " ) break;
					newLabel = CreateNewLabel( labelPaid1Group , y , i == 0 ? "三連複" : "" );
					// The six-character Kumi is split into three two-digit parts, so "010203"
					// becomes "01-02-03".
					newLabel = CreateNewLabel( labelPaid1No , y , 
                        hr.Data.PaySanrenpuku[i].Kumi.Substring(0, 2) + "-" + 
                        hr.Data.PaySanrenpuku[i].Kumi.Substring(2, 2) + "-" + 
                        hr.Data.PaySanrenpuku[i].Kumi.Substring(4, 2 )) ;
					newLabel = CreateNewLabel( labelPaid1Money , y , int.Parse( hr.Data.PaySanrenpuku[i].Pay ).ToString( "#,0" ) );
					y += newLabel.Size.Height;
				}

				// 三連単
				y += 3;
				for( int i = 0 ; i < hr.Data.PaySanrentan.Length ; i++ )
				{
					if( hr.Data.PaySanrentan[i].Kumi == "      " ) break;
					newLabel = CreateNewLabel( labelPaid1Group , y , i == 0 ? "三連単" : "" );
					newLabel = CreateNewLabel( labelPaid1No , y ,
                        hr.Data.PaySanrentan[i].Kumi.Substring(0, 2) + "-" + 
                        hr.Data.PaySanrentan[i].Kumi.Substring(2, 2) + "-" + 
                        hr.Data.PaySanrentan[i].Kumi.Substring(4, 2 ) );
					newLabel = CreateNewLabel( labelPaid1Money , y , int.Parse( hr.Data.PaySanrentan[i].Pay ).ToString( "#,0" ) );
					y += newLabel.Size.Height;
				}
				// Takes the bottom of whichever label was created last, plus 3, as the left
				// column's extent.
				maxY = newLabel.Location.Y + newLabel.Size.Height + 3;

				// 複勝
				y = topOfPart2;
				// y is back at topOfPart2 here, so place payouts start the right column.
				for( int i = 0 ; i < hr.Data.PayFukusyo.Length ; i++ )
				{
					if( hr.Data.PayFukusyo[i].Umaban == "  " ) break;
					newLabel = CreateNewLabel( labelPaid2Group , y , i == 0 ? "複勝" : "" );
					newLabel = CreateNewLabel( labelPaid2No , y , hr.Data.PayFukusyo[i].Umaban );
					newLabel = CreateNewLabel( labelPaid2Money , y , int.Parse( hr.Data.PayFukusyo[i].Pay ).ToString( "#,0" ) );
					y += newLabel.Size.Height;
				}

				// ワイド
				y += 3;
				for( int i = 0 ; i < hr.Data.PayWide.Length ; i++ )
				{
					if( hr.Data.PayWide[i].Kumi == "    " ) break;
					newLabel = CreateNewLabel( labelPaid2Group , y , i == 0 ? "ワイド" : "" );
                    newLabel = CreateNewLabel(labelPaid2No, y, hr.Data.PayWide[i].Kumi.Substring(0, 2) + "-" + hr.Data.PayWide[i].Kumi.Substring(2, 2));
					newLabel = CreateNewLabel( labelPaid2Money , y , int.Parse( hr.Data.PayWide[i].Pay ).ToString( "#,0" ) );
					y += newLabel.Size.Height;
				}

				// The client height becomes the taller column's bottom. The width stays at the
				// designer's value.
				maxY = Math.Max( maxY , newLabel.Location.Y + newLabel.Size.Height + 3 );
				ClientSize = new Size( ClientSize.Width , maxY );
			}
		}
		#endregion
	}
}
