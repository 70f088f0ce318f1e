/*
 * Runs the table mini game that must finish before a tree conversation starts. AddMenu turns up to
 * six menu slots into validMenu entries of menu type and slot index, and loads the game if any
 * slot is filled. StartGame serves the menus one at a time. For each menu, SmileGo keeps sending
 * smiles toward x = 629, and ClickSmile counts hits in a fixed zone up to five; then the dish is
 * placed on its table slot and the next menu begins. With no menus left, SuccessGame hides the
 * game and calls TreeBubble.ShowBubbles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class TreeGame : MonoBehaviour
{
    public SpriteAtlas stuffs;
    public TreeBubble treeBubble;

    private Image menu;
    private GameObject info;
    private Transform smiles;
    private Image gauge;

    private Transform table;

    private Button clickSmile;

    private Button btnBasket;

    private int friend;

    private MenuType next;

    private List<MenuType?> menus = new List<MenuType?>();
    /// <summary>
    /// Pairs of menu type and the table slot it came from. StartGame serves the first entry, and
    /// ClickSmile removes it once served.
    /// </summary>
    private List<Pair<MenuType, int>> validMenu = new List<Pair<MenuType, int>>();

    private Coroutine smileGo;

    /// <summary>
    /// Hits on the current menu, from 0 to 5; the value also names the gauge sprite.
    /// </summary>
    private int oneDone = 0;
    private bool isReady = false;
    /// <summary>
    /// Polled by TreeBoard.CheckTable. It is true from the first filled slot in AddMenu until
    /// Close.
    /// </summary>
    public bool IsReady { get => isReady; }

    public void Load()
    {
        gameObject.SetActive(true);

        table = transform.parent.Find("Table");

        menu = transform.Find("Menu").GetComponent<Image>();
        info = transform.Find("Info").gameObject;
        smiles = transform.Find("Smiles");
        gauge = transform.Find("Gauge").GetComponent<Image>();
        clickSmile = transform.Find("ClickSmile").GetComponent<Button>();
        btnBasket = transform.parent.Find("BtnBasket").GetComponent<Button>();

        // The basket stays disabled while the game runs; Close re-enables it.
        btnBasket.interactable = false;

        menu.gameObject.SetActive(true);
        info.SetActive(true);

        StartGame();
    }

    private void StartGame()
    {
        oneDone = 0;

        gauge.sprite = stuffs.GetSprite(oneDone.ToString());

        // Reached when every menu is served, or when none was added.
        if (validMenu.Count == 0)
        {
            SuccessGame();
            return;
        }

        next = validMenu[0].Left;

        menu.sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(next));

        smileGo = StartCoroutine(SmileGo());
    }

    IEnumerator SmileGo()
    {
        clickSmile.interactable = true;

        // Spawning stops at five hits; ClickSmile also stops this routine at that point.
        while (oneDone < 5)
        {
            var smilePath = "prefab/tree/Smile";

            // Float Range gives a random gap between 0.3 and 1.2 seconds.
            var sec = Random.Range(.3f, 1.2f);

            yield return new WaitForSeconds(sec);

            var go = Instantiate(Resources.Load(smilePath), smiles) as GameObject;
            go.GetComponent<Movement>().MoveStart(go.transform.localPosition, new Vector2(629, go.transform.localPosition.y), () =>
            {
                Destroy(go);
            }, .5f);
        }
    }

    public void ClickSmile()
    {
        // The instructions panel hides on the first click.
        if (info.activeSelf)
        {
            info.SetActive(false);
        }

        var success = false;

        if (oneDone >= 5)
        {
            return;
        }

        // A hit is any transform under smiles with local x strictly between 370 and 470. Only the
        // first match counts per click.
        foreach (var child in smiles.GetComponentsInChildren<Transform>())
        {
            if (child.localPosition.x > 370 && child.localPosition.x < 470)
            {
                success = true;

                ++oneDone;
                gauge.sprite = stuffs.GetSprite(oneDone.ToString());

                if (oneDone == 5)
                {
                    StopCoroutine(smileGo);

                    clickSmile.interactable = false;

                    // After 1.5 s the served dish sprite goes onto the table child at the menu's
                    // original slot index. The entry is then removed, and StartGame resets the
                    // count for the next menu.
                    StartCoroutine(WaitSeconds(1.5f, () =>
                    {
                        var index = validMenu.FindIndex(m => m.Left == next);

                        menu.sprite = stuffs.GetSprite("null");
                        table.GetChild(validMenu[index].Right).GetComponent<Image>().sprite = Resources.Load<Sprite>(PathBuilder.BuildPath(next));
                        table.GetChild(validMenu[index].Right).gameObject.SetActive(true);

                        validMenu.RemoveAt(index);

                        StartGame();
                    }));
                }
                break;
            }
        }

        // A miss costs one hit, floored at zero: three hits and then a miss leave two, and a miss
        // at zero stays zero.
        if (!success)
        {
            --oneDone;
            if (oneDone < 0)
            {
                oneDone = 0;
            }
            gauge.sprite = stuffs.GetSprite(oneDone.ToString());
        }
    }

    public void SetFriend(int f)
    {
        friend = f;
    }

    public void AddMenu(MenuInfo[] slots)
    {
        validMenu.Clear();

        // Reads slots 0 to 5. The slot index is stored with each menu and later used as the table
        // child index, so a null slot leaves that table spot unused.
        for (int i = 0; i < 6; ++i)
        {
            if (slots[i] == null)
            {
                menus.Add(null);
                continue;
            }

            isReady = true;
            menus.Add(slots[i].Meta.Type);

            validMenu.Add(new Pair<MenuType, int>(slots[i].Meta.Type, i));
        }

        if(isReady)
        {
            Load();
        }
    }

    private void SuccessGame()
    {
        menu.gameObject.SetActive(false);

        // After one second the game hides, and the friend's conversation begins with its first
        // bubble.
        StartCoroutine(WaitSeconds(1, () =>
        {
            gameObject.SetActive(false);
            treeBubble.ShowBubbles();
        }));
    }

    private void RemoveAllSmiles()
    {
        // smiles, btnBasket and table are set only by Load, so Close checks them for null when no
        // game was started.
        if (smiles != null)
        {
            foreach (var smile in smiles.GetComponentsInChildren<Movement>())
            {
                smile.DoneNow();
            }
        }
    }

    public void Close()
    {
        if (btnBasket != null)
        {
            btnBasket.interactable = true;
        }

        isReady = false;

        RemoveAllSmiles();

        gameObject.SetActive(false);

        if(table != null)
        {
            for(int i = 0; i < table.childCount; ++i)
            {
                table.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    IEnumerator WaitSeconds(float seconds, System.Action action)
    {
        yield return new WaitForSeconds(seconds);
        action.Invoke();
    }
}
