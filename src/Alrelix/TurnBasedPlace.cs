using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;                       //Открытие для пользования списками

namespace Alrelix
{
/// <summary>
/// Each placement fills one fixed pair of linest objects: [10,11], [6,7] and [0,1] for the first,
/// second and third player click, and [2,3], [8,9] and [4,5] for the first, second and third enemy
/// placement. In every pair the even member gets the tag without R and the odd member the tag
/// ending in R.
/// </summary>
public class TurnBasedPlace : MonoBehaviour {
    /// <summary>
    /// In edott, [0], [1] and [4] mark the first, second and third enemy cell and [2], [3] and [5]
    /// the player cells, while [6] and [7] follow the latest enemy and player placement. Indices up
    /// to linest[11] and edott[7] are used without bounds checks.
    /// </summary>
    public GameObject[] linest, edott;
    /// <summary>
    /// Activated one at a time by DotLvlPlace; Started later sets each one's BoxCollider2D to 1×1.
    /// </summary>
    public GameObject[] StarPosit;                      //расположение звезд
    /// <summary>
    /// Needs at least three entries; slot 0, 1 or 2 is copied into wayt[0] depending on the cell's
    /// layer and tag.
    /// </summary>
    public string[] pathft;
    /// <summary>
    /// These hold layer indices, not masks: Awake overwrites any inspector value with NameToLayer,
    /// which returns -1 for an unknown name, and the raycasts turn an index into a mask with 1
    /// &lt;&lt; index.
    /// </summary>
    public int floorMaskt, floorMask2t;
    /// <summary>
    /// ept is the EDotPosit index picked for the current enemy placement, turns is counted down by
    /// WhitePlace, and blRand is the exclusive upper bound for the random pick.
    /// </summary>
    public int ept, turns, blRand;
    public float sDelay;
    /// <summary>
    /// strd and plt are cursors that only move forward, so each loop over the arrays runs once per
    /// round. startTurns keeps the starting turn count for scoring.
    /// </summary>
    int strd, plt, startTurns;
    /// <summary>
    /// Overwritten in Start from PlayerPrefs, so the inspector value has no effect.
    /// </summary>
    public bool multiMode;
    /// <summary>
    /// Open the second and third player click; WhitePlace sets them when turns reaches 1 and 0, and
    /// the click clears them again.
    /// </summary>
    bool secondt, third;
    /// <summary>
    /// [0] is drained by player clicks and [1] by enemy placements, 0.333 per placement.
    /// </summary>
    public Image[] dPrevs;
    /// <summary>
    /// Candidate cells for enemy placement. EnemyPlace and PlaceEnem remove the cell they use, and
    /// PlaceEnem and PlaceEnem2 also drop candidates at or near earlier markers before picking.
    /// </summary>
    public List<GameObject> EDotPosit = new List<GameObject>();     //расположение точек для врагов
    /// <summary>
    /// spd is the wait between two stars and spde the pause after the last star; a click while no
    /// stage is open sets them to 0 and 0.25.
    /// </summary>
    float spd = 0.05f, spde = 0.4f;                    //скорость появления звезд   
    /// <summary>
    /// pressedt has the inverted sense: false means the first player click is open. It starts true,
    /// so no click is taken before the first enemy placement's WhitePlace lowers turns to 2.
    /// mBlack1–3 open the enemy clicks in multi mode.
    /// </summary>
    bool pressedt = true, mBlack1, mBlack2, mBlack3;

    void Awake()
    {
        // Runs before Start, so both indices are set before the reveal coroutine can lead to any
        // raycast.
        floorMaskt = LayerMask.NameToLayer("Floor");
        floorMask2t = LayerMask.NameToLayer("Floor2");
    }

    void Start()
    {
        // GetInt returns 0 for a key that was never saved, so single mode is the default and any
        // nonzero stored value selects multi mode.
        if (PlayerPrefs.GetInt("Multi") == 0) multiMode = false;
        else multiMode = true;

        // Kept before any WhitePlace call lowers turns, so StartCheck receives the starting value.
        startTurns = turns;

        StartCoroutine(DotLvlPlace());
    }

    /// <summary>
    /// Reveals one star every spd seconds and, after a further spde, opens the first enemy
    /// placement: a click (mBlack1) in multi mode, or an immediate random EnemyPlace. spd is read
    /// again on each pass, so a click that sets it to 0 speeds up the stars that remain.
    /// </summary>
    IEnumerator DotLvlPlace()
    {
        while (plt < StarPosit.Length)
        {
            StarPosit[plt].SetActive(true);
            plt++;

            yield return new WaitForSeconds(spd);
        }

        yield return new WaitForSeconds(spde);
        if (multiMode) mBlack1 = true;
        else EnemyPlace();

        StopCoroutine(DotLvlPlace());
    }

    /// <summary>
    /// Counts one finished enemy placement and opens the player stage that follows it. With turns
    /// starting at 3: the first placement leaves 2 and clears pressedt, the second leaves 1 and
    /// sets secondt, the third leaves 0 and sets third. The stages rely on turns passing exactly
    /// through 2, 1 and 0.
    /// </summary>
    void WhitePlace()
    {
        turns -= 1;
        if (turns == 2) pressedt = false;
        else if (turns == 1) secondt = true;
        else if (turns == 0) third = true;
    }
    void EnemyPlace()
    {
        // Random.Range with int arguments excludes the upper bound, so blRand 5 picks 0 to 4;
        // EDotPosit must hold at least blRand entries, because this pick is not checked against
        // Count.
        ept = Random.Range(0, blRand);

        // secfloor on the Floor layer only sets the path to pathft[2] and leaves wayt[1], wayt[2]
        // and the tags as they were; secfloor on any other layer uses pathft[0] and also writes
        // the target strings and tags.
        if (EDotPosit[ept].GetComponent<Collider2D>().CompareTag("secfloor"))               //если на 1 полу
        {
            if (EDotPosit[ept].GetComponent<Collider2D>().gameObject.layer == floorMaskt)   //если на следующем слое
            {
                linest[2].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                linest[3].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
            }
            else
            {
                linest[2].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                linest[3].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                linest[2].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                linest[3].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                linest[2].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                linest[3].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                // Each member's wayt[1] names the tag of the other member (linest[2] is tagged
                // EnemyS and linest[3] gets wayt[1] EnemyS), and wayt[2] names a player pair tag,
                // Finish or FinishR.
                linest[2].tag = "EnemyS";
                linest[3].tag = "EnemySR";
            }
        }
        else if (EDotPosit[ept].GetComponent<Collider2D>().CompareTag("trfloor"))           //если на 2 полу 
        {
            // trfloor always gets pathft[1]; the target strings and tags are written only when the
            // cell is on Floor2.
            if (EDotPosit[ept].GetComponent<Collider2D>().gameObject.layer == floorMask2t)  //если на следующем слое
            {
                linest[2].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                linest[3].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                linest[2].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                linest[3].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                linest[2].tag = "EnemyS";
                linest[3].tag = "EnemySR";
            }
            linest[2].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
            linest[3].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
        }


        linest[2].transform.position = EDotPosit[ept].transform.position;
        linest[3].transform.position = EDotPosit[ept].transform.position;
        // Three placements at 0.333 take a bar from 1.0 down to 0.001.
        dPrevs[1].fillAmount -= 0.333f;
        // Switching the marker off and back on around the move makes Unity run its OnDisable and
        // OnEnable again, at the new position.
        edott[0].SetActive(false);
        edott[0].transform.position = EDotPosit[ept].transform.position;
        edott[0].SetActive(true);
        edott[6].SetActive(false);
        edott[6].transform.position = EDotPosit[ept].transform.position;
        edott[6].SetActive(true);
        // The chosen cell is hidden. RemoveAt comes last because every line above reads
        // EDotPosit[ept]; removing earlier would shift the list and point ept at a different cell.
        EDotPosit[ept].SetActive(false);
        WhitePlace();

        EDotPosit.RemoveAt(ept);
    }
    /// <summary>
    /// Second single-mode enemy placement, started by Invoke one second after the first player
    /// click. That click set pressedt to true, so the guarded block runs.
    /// </summary>
    void PlaceEnem()                                                //расположение врагов
    {
        if (pressedt)
        {
            // Drops any candidate at exactly the position of edott[2], the marker just moved onto
            // the clicked cell, so the enemy cannot take that cell.
            for (int i = 0; i < EDotPosit.Count; i++)
            {
                if (EDotPosit[i].transform.position == edott[2].transform.position)
                    EDotPosit.RemoveAt(i);
            }
            // When fewer than blRand candidates remain, the pick falls back to the whole list; for
            // example blRand 6 with 4 left picks 0 to 3.
            if (EDotPosit.Count >= blRand) ept = Random.Range(0, blRand);
            else ept = Random.Range(0, EDotPosit.Count);

            // While at least four candidates remain, a pick within 1.85 units of the first enemy
            // marker edott[0] is removed and the method calls itself again. Each retry shortens
            // the list by one, so once fewer than four remain the check is skipped and the pick
            // stands.
            if (EDotPosit.Count >= 4)
            {
                float dist = Vector3.Distance(EDotPosit[ept].transform.position, edott[0].transform.position);
                if (dist <= 1.85f)
                {
                    EDotPosit.RemoveAt(ept);
                    PlaceEnem();
                    return;
                }
            }

            // Same tag and layer rules as in EnemyPlace, written to pair [8,9].
            if (EDotPosit[ept].GetComponent<Collider2D>().CompareTag("secfloor"))               //если на 1 полу
            {
                if (EDotPosit[ept].GetComponent<Collider2D>().gameObject.layer == floorMaskt)   //если на следующем слое
                {
                    linest[8].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                    linest[9].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                }
                else
                {
                    linest[8].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[9].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[8].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[9].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[8].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[9].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[8].tag = "EnemyS";
                    linest[9].tag = "EnemySR";
                }
            }
            else if (EDotPosit[ept].GetComponent<Collider2D>().CompareTag("trfloor"))           //если на 2 полу 
            {
                if (EDotPosit[ept].GetComponent<Collider2D>().gameObject.layer == floorMask2t)  //если на следующем слое
                {
                    linest[8].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[9].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[8].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[9].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[8].tag = "EnemyS";
                    linest[9].tag = "EnemySR";
                }
                linest[8].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                linest[9].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
            }


            linest[8].transform.position = EDotPosit[ept].transform.position;
            linest[9].transform.position = EDotPosit[ept].transform.position;
            // Second step of the enemy bar.
            dPrevs[1].fillAmount -= 0.333f;
            edott[1].SetActive(false);
            edott[1].transform.position = EDotPosit[ept].transform.position;
            edott[1].SetActive(true);
            edott[6].SetActive(false);
            edott[6].transform.position = EDotPosit[ept].transform.position;
            edott[6].SetActive(true);
            EDotPosit[ept].SetActive(false);
            // Removed before WhitePlace; WhitePlace then leaves turns at 1 and opens the second
            // player click.
            EDotPosit.RemoveAt(ept);
            WhitePlace();
        }

    }

    /// <summary>
    /// Third single-mode enemy placement, started by Invoke one second after the second player
    /// click. That click cleared secondt before the Invoke, so the guarded block runs.
    /// </summary>
    void PlaceEnem2()
    {
        if (!secondt)
        {
            for (int i = 0; i < EDotPosit.Count; i++)
            {
                // Drops any candidate at the position of edott[3], the second player marker.
                if (EDotPosit[i].transform.position == edott[3].transform.position)
                    EDotPosit.RemoveAt(i);
            }

            if (EDotPosit.Count >= blRand) ept = Random.Range(0, blRand);
            else ept = Random.Range(0, EDotPosit.Count);

            // Rejects picks within 1.85 units of either earlier enemy marker, edott[1] first and
            // then edott[0], and retries while at least two candidates remain.
            if (EDotPosit.Count >= 2)
            {
                float dist = Vector3.Distance(EDotPosit[ept].transform.position, edott[1].transform.position);
                if (dist <= 1.85f)
                {
                    EDotPosit.RemoveAt(ept);
                    PlaceEnem2();
                    return;
                }
            }
            if (EDotPosit.Count >= 2)
            {
                float dist = Vector3.Distance(EDotPosit[ept].transform.position, edott[0].transform.position);
                if (dist <= 1.85f)
                {
                    EDotPosit.RemoveAt(ept);
                    PlaceEnem2();
                    return;
                }
            }

            // Same tag and layer rules as in EnemyPlace, written to pair [4,5].
            if (EDotPosit[ept].GetComponent<Collider2D>().CompareTag("secfloor"))               //если на 1 полу
            {
                if (EDotPosit[ept].GetComponent<Collider2D>().gameObject.layer == floorMaskt)   //если на следующем слое
                {
                    linest[4].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                    linest[5].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                }
                else
                {
                    linest[4].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[5].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[4].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[5].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[4].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[5].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[4].tag = "EnemyS";
                    linest[5].tag = "EnemySR";
                }
            }
            else if (EDotPosit[ept].GetComponent<Collider2D>().CompareTag("trfloor"))           //если на 2 полу 
            {
                if (EDotPosit[ept].GetComponent<Collider2D>().gameObject.layer == floorMask2t)  //если на следующем слое
                {
                    linest[4].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[5].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[4].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[5].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[4].tag = "EnemyS";
                    linest[5].tag = "EnemySR";
                }
                linest[4].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                linest[5].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
            }

        }

        // Unlike EnemyPlace and PlaceEnem, the chosen entry is only hidden below and stays in
        // EDotPosit.
        linest[4].transform.position = EDotPosit[ept].transform.position;
        linest[5].transform.position = EDotPosit[ept].transform.position;
        dPrevs[1].fillAmount -= 0.333f;
        edott[4].SetActive(false);
        edott[4].transform.position = EDotPosit[ept].transform.position;
        edott[4].SetActive(true);
        edott[6].SetActive(false);
        edott[6].transform.position = EDotPosit[ept].transform.position;
        edott[6].SetActive(true);
        EDotPosit[ept].SetActive(false);
        // Leaves turns at 0, which opens the third and last player click.
        WhitePlace();
    }

    /// <summary>
    /// Takes at most one click per frame. The first open stage in the order pressedt (when false),
    /// mBlack1, mBlack2, mBlack3, secondt, third handles it; a click with no open stage only
    /// changes the reveal timing.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0) && !pressedt)                                       //1 нажатие
        {
            // The world point is narrowed to a Vector2, which drops z; a raycast along
            // Vector2.zero then tests only the collider under that point.
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Floor is tested before Floor2, so a point covered by colliders on both layers counts
            // as a Floor hit.
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMaskt));        //расчет попадания луча из камеры, с проверкой слоя
            RaycastHit2D hit2 = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMask2t));

            if (hit)
            {
                // A NonPlable cell calls Shake and returns with the stage still open, so the
                // player can click again.
                if (hit.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }      //если неактивная поверхность

                // On Floor: trfloor gives pathft[1] and secfloor gives pathft[2]; wayt[1], wayt[2]
                // and the tags keep their current values.
                if (hit.collider.CompareTag("trfloor"))                                             //если попал на 2 слой
                {
                    linest[10].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[11].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[10].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                    linest[11].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                }

                // Closes this stage; the next player click waits until WhitePlace sets secondt.
                pressedt = true;

                Vector3 temp = hit.transform.position;
                // z is set to 0 so the pair and markers sit on the z = 0 plane at any depth of the
                // clicked cell.
                temp.z = 0;
                linest[10].transform.position = temp;
                linest[11].transform.position = temp;
                // First step of the player bar.
                dPrevs[0].fillAmount -= 0.333f;
                edott[2].SetActive(false);
                edott[2].transform.position = temp;
                edott[2].SetActive(true);
                // The clicked cell is hidden; an inactive object's collider takes no part in
                // physics, so later raycasts cannot hit it again.
                hit.collider.gameObject.SetActive(false);
                edott[7].SetActive(false);
                edott[7].transform.position = temp;
                edott[7].SetActive(true);

                // In single mode PlaceEnem answers one second later; in multi mode the second
                // enemy click is opened instead. Invoke looks the method up by its name string, so
                // renaming PlaceEnem needs this string changed as well.
                if (!multiMode) Invoke("PlaceEnem", 1f);
                else mBlack2 = true;
            }
            else if (hit2)
            {
                if (hit2.collider.CompareTag("NonPlable"))  { ScoreManager.sm.Shake(); return; }    //если неактивная поверхность

                // On Floor2: trfloor gives pathft[1] and secfloor gives pathft[0].
                if (hit2.collider.CompareTag("trfloor"))                                            //если попал на 2 слой
                {
                    linest[10].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[11].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit2.collider.CompareTag("secfloor"))                                      //если попал на 1 слой
                {
                    linest[10].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[11].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                }

                pressedt = true;

                Vector3 temp = hit2.transform.position;
                temp.z = 0;
                // Floor2 cells write the player pair's target strings whatever their tag: wayt[1]
                // names the other member's tag and wayt[2] an enemy tag, EnemySR or EnemyS.
                linest[10].GetComponent<PlayerDemo>().wayt[1] = "FinishR";
                linest[11].GetComponent<PlayerDemo>().wayt[1] = "Finish";
                linest[10].GetComponent<PlayerDemo>().wayt[2] = "EnemySR";
                linest[11].GetComponent<PlayerDemo>().wayt[2] = "EnemyS";
                linest[10].tag = "Finish";
                linest[11].tag = "FinishR";
                linest[10].transform.position = temp;
                linest[11].transform.position = temp;
                dPrevs[0].fillAmount -= 0.333f;
                edott[2].SetActive(false);
                edott[2].transform.position = temp;
                edott[2].SetActive(true);
                hit2.collider.gameObject.SetActive(false);
                edott[7].SetActive(false);
                edott[7].transform.position = temp;
                edott[7].SetActive(true);

                if (!multiMode) Invoke("PlaceEnem", 1f);
                else mBlack2 = true;
            }
        }
        else if (Input.GetMouseButtonDown(0) && mBlack1)
        {
            // Multi-mode first enemy click: it fills the same pair [2,3] and markers edott[0] and
            // [6] as EnemyPlace, but the cell comes from the click, and EDotPosit is not changed.
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMaskt));
            RaycastHit2D hit2 = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMask2t));

            if (hit)
            {
                if (hit.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }      //если неактивная поверхность

                // Floor layer rules are the same as for the player clicks: trfloor gives pathft[1]
                // and secfloor gives pathft[2].
                if (hit.collider.CompareTag("trfloor"))                                             //если попал на 2 слой
                {
                    linest[2].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[3].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[2].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                    linest[3].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                }

                mBlack1 = false;
                Vector3 temp = hit.transform.position;
                temp.z = 0;
                linest[2].transform.position = temp;
                linest[3].transform.position = temp;
                dPrevs[1].fillAmount -= 0.333f;
                edott[0].SetActive(false);
                edott[0].transform.position = temp;
                edott[0].SetActive(true);
                hit.collider.gameObject.SetActive(false);
                edott[6].SetActive(false);
                edott[6].transform.position = temp;
                edott[6].SetActive(true);
                // Lowers turns to 2 and opens the first player click.
                WhitePlace();
            }
            else if (hit2)
            {
                if (hit2.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }     //если неактивная поверхность

                // On Floor2 both tags write the enemy target strings and tags; only the path
                // differs, pathft[1] for trfloor and pathft[0] for secfloor.
                if (hit2.collider.CompareTag("trfloor"))                                            //если попал на 2 слой
                {
                    linest[2].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[3].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[2].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[3].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[2].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[3].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[2].tag = "EnemyS";
                    linest[3].tag = "EnemySR";
                }
                else if (hit2.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[2].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[3].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[2].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[3].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[2].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[3].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[2].tag = "EnemyS";
                    linest[3].tag = "EnemySR";
                }

                mBlack1 = false;
                Vector3 temp = hit2.transform.position;
                temp.z = 0;
                linest[2].transform.position = temp;
                linest[3].transform.position = temp;
                dPrevs[1].fillAmount -= 0.333f;
                edott[0].SetActive(false);
                edott[0].transform.position = temp;
                edott[0].SetActive(true);
                hit2.collider.gameObject.SetActive(false);
                edott[6].SetActive(false);
                edott[6].transform.position = temp;
                edott[6].SetActive(true);
                WhitePlace();
            }
        }
        else if (Input.GetMouseButtonDown(0) && mBlack2)
        {
            // Multi-mode second enemy click, opened by the first player click: it fills pair [8,9]
            // and marker edott[1].
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMaskt));
            RaycastHit2D hit2 = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMask2t));

            if (hit)
            {
                if (hit.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }      //если неактивная поверхность

                if (hit.collider.CompareTag("trfloor"))                                             //если попал на 2 слой
                {
                    linest[8].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[9].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[8].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                    linest[9].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                }

                mBlack2 = false;
                Vector3 temp = hit.transform.position;
                temp.z = 0;
                linest[8].transform.position = temp;
                linest[9].transform.position = temp;
                dPrevs[1].fillAmount -= 0.333f;
                edott[1].SetActive(false);
                edott[1].transform.position = temp;
                edott[1].SetActive(true);
                hit.collider.gameObject.SetActive(false);
                edott[6].SetActive(false);
                edott[6].transform.position = temp;
                edott[6].SetActive(true);
                // Lowers turns to 1 and opens the second player click.
                WhitePlace();
            }
            else if (hit2)
            {
                if (hit2.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }     //если неактивная поверхность

                if (hit2.collider.CompareTag("trfloor"))                                            //если попал на 2 слой
                {
                    linest[8].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[9].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[8].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[9].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[8].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[9].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[8].tag = "EnemyS";
                    linest[9].tag = "EnemySR";
                }
                else if (hit2.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[8].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[9].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[8].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[9].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[8].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[9].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[8].tag = "EnemyS";
                    linest[9].tag = "EnemySR";
                }

                mBlack2 = false;
                Vector3 temp = hit2.transform.position;
                temp.z = 0;
                linest[8].transform.position = temp;
                linest[9].transform.position = temp;
                dPrevs[1].fillAmount -= 0.333f;
                edott[1].SetActive(false);
                edott[1].transform.position = temp;
                edott[1].SetActive(true);
                hit2.collider.gameObject.SetActive(false);
                edott[6].SetActive(false);
                edott[6].transform.position = temp;
                edott[6].SetActive(true);

                // Same turn step as for the Floor cell above.
                WhitePlace();
            }
        }
        else if (Input.GetMouseButtonDown(0) && mBlack3)
        {
            // Multi-mode third enemy click, opened by the second player click: it fills pair [4,5]
            // and marker edott[4].
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMaskt));
            RaycastHit2D hit2 = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMask2t));

            if (hit)
            {
                if (hit.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }      //если неактивная поверхность

                if (hit.collider.CompareTag("trfloor"))                                             //если попал на 2 слой
                {
                    linest[4].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[5].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[4].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                    linest[5].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                }

                mBlack3 = false;
                Vector3 temp = hit.transform.position;
                temp.z = 0;
                linest[4].transform.position = temp;
                linest[5].transform.position = temp;
                dPrevs[1].fillAmount -= 0.333f;
                edott[4].SetActive(false);
                edott[4].transform.position = temp;
                edott[4].SetActive(true);
                hit.collider.gameObject.SetActive(false);
                edott[6].SetActive(false);
                edott[6].transform.position = temp;
                edott[6].SetActive(true);
                // Lowers turns to 0 and opens the last player click.
                WhitePlace();
            }
            else if (hit2)
            {
                if (hit2.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }     //если неактивная поверхность

                if (hit2.collider.CompareTag("trfloor"))                                            //если попал на 2 слой
                {
                    linest[4].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[5].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[4].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[5].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[4].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[5].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[4].tag = "EnemyS";
                    linest[5].tag = "EnemySR";
                }
                else if (hit2.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[4].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[5].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[4].GetComponent<PlayerDemo>().wayt[1] = "EnemySR";
                    linest[5].GetComponent<PlayerDemo>().wayt[1] = "EnemyS";
                    linest[4].GetComponent<PlayerDemo>().wayt[2] = "FinishR";
                    linest[5].GetComponent<PlayerDemo>().wayt[2] = "Finish";
                    linest[4].tag = "EnemyS";
                    linest[5].tag = "EnemySR";
                }

                mBlack3 = false;
                Vector3 temp = hit2.transform.position;
                temp.z = 0;
                linest[4].transform.position = temp;
                linest[5].transform.position = temp;
                dPrevs[1].fillAmount -= 0.333f;
                edott[4].SetActive(false);
                edott[4].transform.position = temp;
                edott[4].SetActive(true);
                hit2.collider.gameObject.SetActive(false);
                edott[6].SetActive(false);
                edott[6].transform.position = temp;
                edott[6].SetActive(true);
                WhitePlace();
            }
        }
        else if (Input.GetMouseButtonDown(0) && secondt)
        {
            // Second player click: it fills pair [6,7] and marker edott[3] and takes the second
            // step of dPrevs[0].
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMaskt));
            RaycastHit2D hit2 = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMask2t));

            if (hit)
            {
                if (hit.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }      //если неактивная поверхность

                if (hit.collider.CompareTag("trfloor"))                                             //если попал на 2 слой
                {
                    linest[6].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[7].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[6].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                    linest[7].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                }

                secondt = false;
                Vector3 temp = hit.transform.position;
                temp.z = 0;
                linest[6].transform.position = temp;
                linest[7].transform.position = temp;
                dPrevs[0].fillAmount -= 0.333f;
                edott[3].SetActive(false);
                edott[3].transform.position = temp;
                edott[3].SetActive(true);
                hit.collider.gameObject.SetActive(false);
                edott[7].SetActive(false);
                edott[7].transform.position = temp;
                edott[7].SetActive(true);

                // PlaceEnem2 answers one second later in single mode; in multi mode the third
                // enemy click is opened instead.
                if (!multiMode) Invoke("PlaceEnem2", 1f);
                else mBlack3 = true;
            }
            else if (hit2)
            {
                if (hit2.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }     //если неактивная поверхность

                if (hit2.collider.CompareTag("trfloor"))                                            //если попал на 2 слой
                {
                    linest[6].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[7].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit2.collider.CompareTag("secfloor"))                                      //если попал на 1 слой
                {
                    linest[6].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[7].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                }

                secondt = false;
                Vector3 temp = hit2.transform.position;
                temp.z = 0;
                // Same Floor2 target strings as for the first player click, here for pair [6,7].
                linest[6].GetComponent<PlayerDemo>().wayt[1] = "FinishR";
                linest[7].GetComponent<PlayerDemo>().wayt[1] = "Finish";
                linest[6].GetComponent<PlayerDemo>().wayt[2] = "EnemySR";
                linest[7].GetComponent<PlayerDemo>().wayt[2] = "EnemyS";
                 linest[6].tag = "Finish";
                 linest[7].tag = "FinishR";
                linest[6].transform.position = temp;
                linest[7].transform.position = temp;
                dPrevs[0].fillAmount -= 0.333f;
                edott[3].SetActive(false);
                edott[3].transform.position = temp;
                edott[3].SetActive(true);
                hit2.collider.gameObject.SetActive(false);
                edott[7].SetActive(false);
                edott[7].transform.position = temp;
                edott[7].SetActive(true);

                if (!multiMode) Invoke("PlaceEnem2", 1f);
                else mBlack3 = true;
            }
        }
        else if (Input.GetMouseButtonDown(0) && third)
        {
            // Last player click: it fills pair [0,1] and marker edott[5]. It does not call
            // WhitePlace and it starts Started; after that no stage flag is set, so later clicks
            // reach the last branch.
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMaskt));
            RaycastHit2D hit2 = Physics2D.Raycast(mousePos, Vector2.zero, 10.0f, (1 << floorMask2t));


            if (hit)
            {
                if (hit.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }      //если неактивная поверхность

                if (hit.collider.CompareTag("trfloor"))                                             //если попал на 2 слой
                {
                    linest[0].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[1].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit.collider.CompareTag("secfloor"))                                       //если попал на 1 слой
                {
                    linest[0].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                    linest[1].GetComponent<PlayerDemo>().wayt[0] = pathft[2];
                }

                third = false;
                Vector3 temp = hit.collider.gameObject.transform.position;
                temp.z = 0;
                dPrevs[0].fillAmount -= 0.333f;
                edott[5].SetActive(false);
                linest[1].transform.position = temp;
                linest[0].transform.position = temp;
                edott[5].transform.position = temp;
                edott[5].SetActive(true);
                hit.collider.gameObject.SetActive(false);
                edott[7].SetActive(false);
                edott[7].transform.position = temp;
                edott[7].SetActive(true);

                // Started is launched once, because third was cleared above.
                StartCoroutine(Started());

            }
            else if (hit2)
            {
                if (hit2.collider.CompareTag("NonPlable")) { ScoreManager.sm.Shake(); return; }     //если неактивная поверхность

                if (hit2.collider.CompareTag("trfloor"))                                            //если попал на 2 слой
                {
                    linest[0].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                    linest[1].GetComponent<PlayerDemo>().wayt[0] = pathft[1];
                }
                else if (hit2.collider.CompareTag("secfloor"))                                      //если попал на 1 слой
                {
                    linest[0].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                    linest[1].GetComponent<PlayerDemo>().wayt[0] = pathft[0];
                }

                third = false;
                Vector3 temp = hit2.transform.position;
                temp.z = 0;
                // Same Floor2 target strings as for the other player clicks, here for pair [0,1].
                linest[0].GetComponent<PlayerDemo>().wayt[1] = "FinishR";
                linest[1].GetComponent<PlayerDemo>().wayt[1] = "Finish";
                linest[0].GetComponent<PlayerDemo>().wayt[2] = "EnemySR";
                linest[1].GetComponent<PlayerDemo>().wayt[2] = "EnemyS";
                 linest[0].tag = "Finish";
                 linest[1].tag = "FinishR";
                dPrevs[0].fillAmount -= 0.333f;
                edott[5].SetActive(false);
                linest[0].transform.position = temp;
                linest[1].transform.position = temp;
                edott[5].transform.position = temp;
                edott[5].SetActive(true);
                hit2.collider.gameObject.SetActive(false);
                edott[7].SetActive(false);
                edott[7].transform.position = temp;
                edott[7].SetActive(true);

                StartCoroutine(Started());
            }
        }
        else if (Input.GetMouseButtonDown(0)) { spd = 0; spde = 0.25f; }
    }

    /// <summary>
    /// Ends the placement phase: after 0.4 s it passes startTurns to ScoreManager.sm.StartCheck and
    /// sets each star's BoxCollider2D to 1×1, then after another 0.6 s it activates the linest
    /// objects and, in multi mode, sets ScoreManager.sm.multi.
    /// </summary>
    IEnumerator Started()
    {
        yield return new WaitForSeconds(0.4f);
        // plt is reused from the reveal, where it ended at StarPosit.Length; resetting it to 0
        // lets this pass reach every star.
        plt = 0;
        ScoreManager.sm.StartCheck(startTurns);
        while (plt < StarPosit.Length)
        {
            StarPosit[plt].GetComponent<BoxCollider2D>().size = new Vector2(1.0f, 1.0f);
            plt++;
        }

        yield return new WaitForSeconds(0.6f);
        // strd starts at 0 and only this loop advances it, so every linest entry is activated in
        // the same frame.
        while (strd < linest.Length)
        {
            linest[strd].SetActive(true);
            strd++;
        }
        StopCoroutine(Started());

        // Set last, after the pairs are active.
        if (multiMode == true) ScoreManager.sm.multi = true;
    }
}
}
