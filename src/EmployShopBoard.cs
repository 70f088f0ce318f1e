/*
 * Drives an employee shop panel with two views. The Closed view shows one employee image. The Open
 * view shows either that image with a hire button or a text description. empIdx is the shared
 * cursor: it picks the sprite path and the description text, and it is cast to EmployeeType for
 * StoreMng and EmployeeMng. Load must run first because it finds the Closed and Open children and
 * the MyBerry display that every other method uses. The Next/Prev methods wrap the cursor over 0
 * to 3, and Employ pays in berries and records the hire in StoreMng.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployShopBoard : MonoBehaviour {
    
    private MyBerry myBerry;
    
    private Transform closed;
    private Transform open;
    
    /// <summary>
    /// Cursor over the four employees, kept in 0..3 by the Next/Prev methods and cast to
    /// EmployeeType for lookups and resource paths.
    /// </summary>
    private int empIdx;

    public void Load() {
        closed = transform.Find("Closed");
        open = transform.Find("Open");
        
        closed.gameObject.SetActive(true);
        open.gameObject.SetActive(false);
        
        empIdx = 0;
        myBerry = transform.parent.Find("MyBerry").GetComponent<MyBerry>();
        myBerry.ShowBerry();
        SetClosedImg();
    }
    
    /// <summary>
    /// Shows the Open view with its image child rather than the description, then hides Closed.
    /// </summary>
    public void OpenOpen() {
        open.gameObject.SetActive(true);
        OpenImage();
        closed.gameObject.SetActive(false);
    }
    
    private void OpenClose() {
        open.gameObject.SetActive(false);
        closed.gameObject.SetActive(true);
        SetClosedImg();
    }
    
    public void OpenImage() {
        open.GetChild(0).gameObject.SetActive(true);
        open.GetChild(1).gameObject.SetActive(false);
        SetOpenImg();
    }
    
    /// <summary>
    /// Child 1 holds the description and replaces the image child. The text is chosen by empIdx,
    /// and its first line is a price, e.g. index 2 starts with 3000. Any index outside 0..3 leaves
    /// the string empty.
    /// </summary>
    public void OpenInfo() {
        open.GetChild(0).gameObject.SetActive(false);
        open.GetChild(1).gameObject.SetActive(true);

        var str = ""; // description
        switch (empIdx) {
            case 0:
                str = "0베리\n" +
                    "성실한 알바생\n" +
                    "\n" +
                    "베리를 벌어온다";
                break;
            case 1:
                str = "2000베리\n" +
                    "친근한 알바생\n" +
                    "\n" +
                    "베리를 벌어온다";
                break;
            case 2:
                str = "3000베리\n" +
                    "기특한 알바생\n" +
                    "\n" +
                    "물건을 얻어온다";
                break;
            case 3:
                str = "4000베리\n" +
                    "든든한 알바생\n" +
                    "\n" +
                    "베리를 벌어온다";
                break;
        }
        SetInfoText(str);
    }

    private void SetInfoText(string str) {
        open.GetChild(1).GetComponent<Text>().text = str;
    }
    
    private void SetClosedImg() {
        // The sprite is loaded by the enum name of the cast index, e.g. empIdx 1 loads the closed
        // folder path followed by the name of EmployeeType value 1.
        closed.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("img/cafe/employ/closed/" + ((EmployeeType)empIdx));
    }
    
    private void SetOpenImg() {
        open.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("img/cafe/employ/open/" + ((EmployeeType)empIdx));
        // Child 2 is the hire button. If StoreMng already holds this type, the button is
        // relabelled as hired and disabled; otherwise it is enabled.
        if (Singleton<StoreMng>.Instance.Value.Has((EmployeeType)empIdx)) {
            open.GetChild(2).GetComponentInChildren<Text>().text = "고용완료";
            open.GetChild(2).GetComponent<Button>().interactable = false;
        }
        else {
            open.GetChild(2).GetComponentInChildren<Text>().text = "고용하기";
            open.GetChild(2).GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Compares the EmployeeMng price with the inventory berries. On a shortfall it switches to the
    /// description child and overwrites it with a shortage message, and nothing is charged.
    /// </summary>
    public void Employ() {
        var type = (EmployeeType)empIdx;
        var info = Singleton<EmployeeMng>.Instance.GetEmployeeInfo(type);

        if (info.price > Singleton<InventoryMng>.Instance.Value.Berry) {
            OpenInfo();
            SetInfoText("베리가\n부족해요.");
            return;
        }
        
        Singleton<InventoryMng>.Instance.Value.Sub(info.price);
        Singleton<StoreMng>.Instance.Value.Add(info);

        open.GetChild(2).GetComponentInChildren<Text>().text = "고용완료";
        open.GetChild(2).GetComponent<Button>().interactable = false;
        
        // Refreshes the balance, then shows the change as a negative amount.
        myBerry.ShowBerry();
        myBerry.ShowDiff(-info.price);
    }
    
    /// <summary>
    /// Steps forward with wraparound, so 3 goes back to 0; ClosePrev does the reverse.
    /// </summary>
    public void CloseNext() {
        if (empIdx == 3) {
            empIdx = 0;
        }
        else {
            empIdx++;
        }
        SetClosedImg();
    }

    public void ClosePrev() {
        if (empIdx == 0) {
            empIdx = 3;
        }
        else {
            empIdx--;
        }
        SetClosedImg();
    }

    public void OpenNext() {
        if (empIdx == 3) {
            empIdx = 0;
        }
        else {
            empIdx++;
        }
        SetOpenImg();
        OpenImage();
    }

    public void OpenPrev() {
        if (empIdx == 0) {
            empIdx = 3;
        }
        else {
            empIdx--;
        }
        SetOpenImg();
        OpenImage();
    }

    /// <summary>
    /// Backs out one level. From Open it returns to Closed; only from Closed does it hide the whole
    /// parent panel.
    /// </summary>
    public void Close() {
        if (open.gameObject.activeSelf) {
            OpenClose();
            return;
        }
        transform.parent.gameObject.SetActive(false);
    }
}
