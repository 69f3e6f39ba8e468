/*
 * Reacts to the first trigger contact from an object with one of eight recognised tags by
 * configuring and switching on line objects. The entry3 flag latches after any recognised contact,
 * so later contacts return without effect, while an unrecognised tag leaves it clear. What is
 * configured depends on the visitor's tag. Player tags copy route strings from path3 into the
 * first line's PlayerDemo, and enemy tags also recolour it with mts3. The finish and
 * segment-middle cases use entry2 to decide whether the second line is handled as well.
 */
using UnityEngine;
namespace Alrelix
{
    public class Clone3 : MonoBehaviour
    {
        /// <summary>
        /// Line objects switched on by this trigger. Index 1 is touched only in the Finish and
        /// EnemyS branches when entry2 is false, so a single element is enough while entry2 is set.
        /// </summary>
        public GameObject[] lines3;
        public Material mts3;
        public Renderer[] mr3;
        /// <summary>
        /// Read by position: 0 goes to wayt[0] in both the player and enemy branches, 1 or 4
        /// becomes the first line's tag, and 2 and 3 or 5 and 6 fill wayt[1] and wayt[2], so the
        /// enemy branch needs at least seven entries.
        /// </summary>
        public string[] path3;

        /// <summary>
        /// When true, the Finish and EnemyS branches handle only the first line and leave lines3[1]
        /// and mr3[1] alone.
        /// </summary>
        public bool entry2;
        bool entry3;
        private void OnTriggerEnter2D(Collider2D other)
        {
            //ENTRY STAFF
            if ((other.gameObject.tag == "Player" | other.gameObject.tag == "PlayerR"))
            {
                if (!entry3)
                {
                    // Latched before the line is changed. For example, a Player contact leaves
                    // wayt as path3[0], path3[2], path3[3], sets enter to 1 and tags the line with
                    // path3[1].
                    entry3 = true;
                    lines3[0].GetComponent<PlayerDemo>().wayt[0] = path3[0];
                    lines3[0].GetComponent<PlayerDemo>().enter = 1;
                    lines3[0].GetComponent<PlayerDemo>().wayt[1] = path3[2];
                    lines3[0].GetComponent<PlayerDemo>().wayt[2] = path3[3];
                    lines3[0].tag = path3[1];
                    // Activation comes last, so the line already carries its route and tag when it
                    // becomes active.
                    lines3[0].SetActive(true);
                }
                else
                {
                    
                    return;
                }
            }
            //FINISH-LINE SEG-M
            else if ((other.gameObject.tag == "Finish" | other.gameObject.tag == "FinishR"))
            {
                if (!entry3)
                {
                    if (!entry2)
                    {
                        entry3 = true;

                        lines3[0].SetActive(true);
                        lines3[1].SetActive(true);
                    }
                    else { entry3 = true; lines3[0].SetActive(true); }
                }
                else
                {
                    
                    return;
                }

            }
            //ENEMY-LINE
            else if ((other.gameObject.tag == "Enemy" | other.gameObject.tag == "EnemyR"))
            {
                if (!entry3)
                {
                    entry3 = true;
                    lines3[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().StartColor = mts3.color;
                    lines3[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().EndColor = mts3.color;
                    lines3[0].tag = path3[4];
                    lines3[0].GetComponent<PlayerDemo>().wayt[0] = path3[0];
                    lines3[0].GetComponent<PlayerDemo>().enter = 1;
                    lines3[0].GetComponent<PlayerDemo>().wayt[1] = path3[5];
                    lines3[0].GetComponent<PlayerDemo>().wayt[2] = path3[6];

                    mr3[0].sharedMaterial = mts3;

                    lines3[0].SetActive(true);
                }
                else
                {
                   
                    return;
                }
            }
            //ENEMY-LINE-SEG-MIDDLE
            else if ((other.gameObject.tag == "EnemyS" | other.gameObject.tag == "EnemySR"))
            {
                if (!entry3)
                {
                    if (!entry2)
                    {
                        entry3 = true;
                        lines3[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().StartColor = mts3.color;
                        lines3[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().EndColor = mts3.color;
                        // Tags here are fixed strings rather than path3 entries, and PlayerDemo is
                        // left untouched.
                        lines3[0].tag = "Enemy";
                        lines3[1].tag = "EnemyR";

                        mr3[0].sharedMaterial = mts3;
                        mr3[1].sharedMaterial = mts3;

                        lines3[1].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().StartColor = mts3.color;
                        lines3[1].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().EndColor = mts3.color;
                        lines3[0].SetActive(true);
                        lines3[1].SetActive(true);
                    }
                    else
                    {
                        entry3 = true;
                        lines3[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().StartColor = mts3.color;
                        lines3[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().EndColor = mts3.color;
                        lines3[0].tag = "Enemy";

                        mr3[0].sharedMaterial = mts3;

                        lines3[0].SetActive(true);
                    }
                }
                else
                {
                    
                    return;
                }
            }
            else
            {
                
                return;
            }

        }
    }
}
