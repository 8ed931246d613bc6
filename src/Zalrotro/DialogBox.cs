/*
 * Shows a message with a title, a text and one button, storing an action keyword that decides what
 * the button does before the dialog destroys itself.
 */
using UnityEngine;
using Zalrotro;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

namespace Zalrotro
{
    public class DialogBox : MonoBehaviour {

        public Text TitleTxt;
        public Text DescTxt;
        public Text BtnTxt;
        public Button AcceptBtn;

        string CurrentAction = string.Empty;
        
        public void setDialog(string _title, string _desc, string _btnName, string _action){

            TitleTxt.text = _title;
            DescTxt.text = _desc;
            BtnTxt.text = _btnName;
            CurrentAction = _action;

            // Clearing the listeners first keeps repeat setDialog calls from stacking handlers on
            // the same button.
            AcceptBtn.onClick.RemoveAllListeners();
            AcceptBtn.onClick.AddListener(() => {ActionOfBtn();});
        }

        // Action after pressing Btn
        void ActionOfBtn(){
            
            // "ok" needs no action beyond closing; any unknown keyword is handled the same way.
            if(CurrentAction.Equals("ok")){
            }
            else if(CurrentAction.Equals("quit")){
                Application.Quit();
            }
            else if(CurrentAction.Equals("energyPurchase")){
                // Energy is added only when buyFromCash(100) returns true; otherwise the dialog
                // just closes.
                GameController GC = FindObjectOfType<GameController>();
                if(GC.buyFromCash(100)){
                    GC.EnergyAdd(1);
                }
            }
            else if(CurrentAction.Equals("nocash") || CurrentAction.Equals("nogold")){
                FindObjectOfType<GameController>().OpenMenu("GameStore");
            }
            
            CloseDialog();
        }

        // Close dialog panel
        void CloseDialog(){
            // Destroys the whole object, so each dialog instance serves a single use.
            Destroy(gameObject);
        }

	}
}
