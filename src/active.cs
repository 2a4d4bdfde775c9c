/*
 * Makes cur blink. Every 300 frames it toggles cur and resets count. Once cur's renderer is
 * visible, it toggles cur three more times, five frames apart.
 */
using UnityEngine;
using UnityEngine.UI;

public class active : MonoBehaviour
{
    public bool activ;
    public int count;
    public bool flash;
    public GameObject cur;
    void Update()
    {
        if (Time.frameCount % 300 == 1)
        {               //мерцание энергии

            activ = !activ;
            cur.SetActive(activ);
            count = 0;


        }

        if (cur.GetComponent<Renderer>().isVisible)//мерцание при присутствии на экране
        {
            flash = true;
        }
        if (flash)
        {

            if (count < 3)
            {
                if (Time.frameCount % 5 == 1)
                {
                    activ = !activ;
                    cur.SetActive(activ);
                    count++;
                }
            }
            else
            {
                // Raising count to 5 keeps it at or above 3. A visible object cannot restart the
                // burst until the 300-frame toggle resets count to 0.
                count = 5;
                flash = false;
            }

        }
       


    }
}
