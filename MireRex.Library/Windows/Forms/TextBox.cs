/*
 * Validates WinForms text boxes through methods meant to be wired as event handlers: one filters
 * keystrokes, the others check the text when focus leaves. Each Leave handler casts the sender to
 * a TextBox, clears rejected text and sets the back colour to the shared ERROR or NO_ERROR
 * constants.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using MireRex.Library;

namespace MireRex.Library.Windows.Forms
{
    public class TextBox
    {
        public void JustNumbersKeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Any character outside this set that is not Backspace or Delete is marked
                // handled, so it never reaches the text box.
                if (!"0123456789/-()".Contains(e.KeyChar))
                    if (e.KeyChar != Convert.ToChar(Keys.Back))
                        if (e.KeyChar != Convert.ToChar(Keys.Delete))
                            e.Handled = true;
                            
            }
            catch (Exception ex)
            {
                throw ex;
            } 
        }

        public void Port_Leave(object sender, EventArgs e)
        {
            System.Windows.Forms.TextBox txt = null;
            int control = 0;
            bool val = true;

            try
            {
                // The sender must be a TextBox; any other sender raises an InvalidCastException,
                // which is rethrown.
                txt = (System.Windows.Forms.TextBox)sender;

                // Empty or non-numeric text fails TryParse and is treated as invalid, so a blank
                // field also turns red.
                if (!int.TryParse(txt.Text, out control)) // Ist es eine gültige Zahl?
                    val = false;
                else
                    if (control < 1 || control > 65535)    // Im Bereich von einen gültigen Port?
                        val = false;

                if (!val)
                {
                    txt.Text = "";
                    txt.BackColor = Library.Color.Constants.ERROR;
                }
                else
                    txt.BackColor = Library.Color.Constants.NO_ERROR;
            
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void EMail_Leave(object sender, EventArgs e)
        {
            System.Windows.Forms.TextBox txt = null;
            bool val = true;

            try
            {
                txt = (System.Windows.Forms.TextBox)sender;


                // Each later check also requires val, so the first failed rule decides the result.
                if (!txt.Text.Contains("@") || !txt.Text.Contains("."))
                    val = false;

                if (txt.Text.IndexOf("@") == 0 && val)
                    val = false;

                if (txt.Text.LastIndexOf(".") < (txt.Text.IndexOf("@") + 2) && val)
                    val = false;

                if (!val)
                {
                    txt.Text = "";
                    txt.BackColor = Library.Color.Constants.ERROR;
                }
                else
                    txt.BackColor = Library.Color.Constants.NO_ERROR;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void EMailDomain_Leave(object sender, EventArgs e)
        {
            System.Windows.Forms.TextBox txt = null;
            bool val = true;

            try
            {
                txt = (System.Windows.Forms.TextBox)sender;


                // A result of -1 (no '.') or 0 (leading '.') fails, so "example.org" passes and
                // ".org" is cleared.
                if (txt.Text.IndexOf(".") < 1)
                    val = false;


                if (!val)
                {
                    txt.Text = "";
                    txt.BackColor = Library.Color.Constants.ERROR;
                }
                else
                    txt.BackColor = Library.Color.Constants.NO_ERROR;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
