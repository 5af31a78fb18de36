/*
 * Handles what the player character eats and collects. Trigger contacts are routed by tag to
 * handlers that add points through GameManager.Instance, deactivate the item, and change the
 * player's scale or movement speed; medicine arrives through a physics collision instead.
 * Power-ups set a flag in powers and enable a matching GUI button, and the bonus-points power adds
 * a fixed amount to every later item eaten. Size, the rendered area, decides whether a pizza is
 * eaten or ends the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    private SpriteRenderer sr;
    private PlayerMovement playerMovement;
    /// <summary>
    /// Added to every item's points once the POINTS power is held; it is 0 until then.
    /// </summary>
    private int bonusPoints;
    /// <summary>
    /// One flag per power type. Only the UTI flag is ever cleared, in UseUti, so each of the other
    /// powers applies once per Player.
    /// </summary>
    private Dictionary<PowerType, bool> powers;

    public Spawner spawner;
    public Vector3 regularScale;
    public Vector3 angryPizzaScale;
    public float scalePerPixel;
    public int growPerPizzaInPixels;
    public int shrinkPerDietCokeInpixels;
    public float laxativeShrinkPercent;

    public int Size
    {
        get
        {
            return (int)(sr.bounds.size.x * sr.bounds.size.y);
        }
    }

    private void Awake()
    {
        powers = InitPowers();
        bonusPoints = 0;
        playerMovement = GetComponent<PlayerMovement>();
        sr = GetComponent<SpriteRenderer>();
    }

    public void UseUti()
    {
        // Does nothing unless a fish was collected; spending it clears the flag and disables the
        // button.
        if(powers[PowerType.UTI])
        {
            UtiEffect utiEffect = spawner.GainUtiEffect();
            Grow(utiEffect.Grow);
            GameManager.Instance.Points += System.Convert.ToUInt64(utiEffect.Points);
            GameManager.Instance.TogglePowerUpButton(PowerType.UTI, false);
            powers[PowerType.UTI] = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Medicine")
        {
            EatMedicine(collision.gameObject);
        }
    }

    /// <summary>
    /// Tags are tested with separate ifs, but an object has one tag, so at most one handler runs.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Pizza")
        {
            EatPizza(collision.gameObject);
        }
        if (collision.gameObject.tag == "DietCoke")
        {
            DrinkDietCoke(collision.gameObject);
        }
        if (collision.gameObject.tag == "Laxative")
        {
            EatLaxative(collision.gameObject);
        }
        if (collision.gameObject.tag == "AngryPizza")
        {
            EatAngryPizza(collision.gameObject);
        }
        if (collision.gameObject.tag == "PowerUp")
        {
            GainPower(collision.gameObject);
        }
    }

    private void GainPower(GameObject powerUpGameObject)
    {
        PowerUp powerUp = powerUpGameObject.GetComponent<PowerUp>();

        switch (powerUp.Power)
        {
            case PowerType.BOOTS:
                GainBoots(powerUp);
                break;

            case PowerType.STOMACH:
                GainStomach(powerUp);
                break;

            case PowerType.UTI:
                GainUti();
                break;

            case PowerType.POINTS:
                GainBonusPoints(powerUp);
                break;

            default:
                break;
        }

        // Runs for every power type, including unknown ones, so a touched power-up always
        // disappears.
        powerUpGameObject.SetActive(false);
    }

    private void GainBonusPoints(PowerUp powerUp)
    {
        if (!powers[powerUp.Power])
        {
            Points points = (Points)powerUp;
            // Replaces rather than adds, though the guard means only the first pickup counts.
            bonusPoints = points.BonusPoints;
            powers[powerUp.Power] = true;
            GameManager.Instance.TogglePowerUpButton(points.Power, true);
        }
    }

    private void GainUti()
    {
        // There is no guard, so a second fish while one is held still leaves a single use.
        powers[PowerType.UTI] = true;
        GameManager.Instance.TogglePowerUpButton(PowerType.UTI, true);
    }

    private void GainStomach(PowerUp powerUp)
    {
        if (!powers[powerUp.Power])
        {
            Stomach stomach = (Stomach)powerUp;
            // Only regularScale changes here; the visible size updates when medicine resets
            // localScale to it.
            regularScale = regularScale + stomach.AdditionalScale;
            powers[powerUp.Power] = true;
            GameManager.Instance.TogglePowerUpButton(stomach.Power, true);
        }
    }

    private void GainBoots(PowerUp powerUp)
    {
        if (!powers[powerUp.Power])
        {
            Boots boots = (Boots)powerUp;
            // This also switches the current speed to regular, even during angry-pizza speed.
            playerMovement.IncreaseRegularSpeed(boots.SpeedBonus);
            powers[powerUp.Power] = true;
            GameManager.Instance.TogglePowerUpButton(boots.Power, true);
        }
    }

    private void EatMedicine(GameObject medicineGameObject)
    {
        Medicine medicine = medicineGameObject.GetComponent<Medicine>();
        // Convert.ToUInt64 throws OverflowException on a negative value, so here and in every
        // points addition, item points plus bonus must not be below 0.
        GameManager.Instance.Points += System.Convert.ToUInt64(medicine.Points + bonusPoints);
        medicineGameObject.SetActive(false);
        // Undoes what EatAngryPizza changed: clears spawns and restores regular speed and scale.
        GameManager.Instance.ClearBoard();
        playerMovement.SetRegularSpeed();
        gameObject.transform.localScale = regularScale;
    }

    private void EatAngryPizza(GameObject angryPizzaGameObject)
    {
        AngryPizza angryPizza = angryPizzaGameObject.GetComponent<AngryPizza>();
        GameManager.Instance.Points += System.Convert.ToUInt64(angryPizza.Points + bonusPoints);
        angryPizzaGameObject.SetActive(false);
        GameManager.Instance.TriggerAngryPizza();
        playerMovement.SetAngryPizzaSpeed();
        gameObject.transform.localScale = angryPizzaScale;
    }

    private void EatLaxative(GameObject laxativeGameObject)
    {
        Laxative laxative = laxativeGameObject.GetComponent<Laxative>();
        GameManager.Instance.Points += System.Convert.ToUInt64(laxative.Points + bonusPoints);
        laxativeGameObject.SetActive(false);
        // With x 0.4 and a percent of 0.25, 0.1 is removed from both x and y; z is unchanged.
        float shrinkAmount = transform.localScale.x * laxativeShrinkPercent;
        transform.localScale -= (new Vector3(shrinkAmount, shrinkAmount));
    }

    private void DrinkDietCoke(GameObject dietCokeGameObject)
    {
        DietCoke dietCoke = dietCokeGameObject.GetComponent<DietCoke>();
        GameManager.Instance.Points += System.Convert.ToUInt64(dietCoke.Points + bonusPoints);
        dietCokeGameObject.SetActive(false);
        Shrink(shrinkPerDietCokeInpixels);
    }

    private void EatPizza(GameObject pizzaGameObject)
    {
        Pizza pizza = pizzaGameObject.GetComponent<Pizza>();
        // The comparison is strict, so equal areas end the game, while a player of 900 beats a
        // pizza of 899.
        if (pizza.Size < Size)
        {
            GameManager.Instance.Points += System.Convert.ToUInt64(pizza.Points + bonusPoints);
            pizzaGameObject.SetActive(false);
            Grow(growPerPizzaInPixels);
        }
        else
        {
            GameManager.Instance.GameOver();
        }
    }

    private Vector3 PixelsToScale(int pixels)
    {
        // z is 0, so Grow and Shrink never alter z; 10 pixels at 0.001 per pixel adds 0.01 on x
        // and y.
        return new Vector3(pixels * scalePerPixel, pixels * scalePerPixel);
    }

    private void Grow(int pixelsToGrow)
    {
        transform.localScale += PixelsToScale(pixelsToGrow);
    }

    private void Shrink(int pixelsToShrink)
    {
        transform.localScale -= PixelsToScale(pixelsToShrink);
    }

    private Dictionary<PowerType, bool> InitPowers()
    {
        Dictionary<PowerType, bool> powers = new Dictionary<PowerType, bool>();
        powers.Add(PowerType.BOOTS, false);
        powers.Add(PowerType.POINTS, false);
        powers.Add(PowerType.STOMACH, false);
        powers.Add(PowerType.UTI, false);
        return powers;
    }
}
