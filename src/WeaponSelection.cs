/*
 * Runs the weapon shop. Start loads the WeaponsInfo asset from Resources, shows the cash, fills
 * the button images and selects the equipped weapon. Selecting a weapon highlights its button,
 * swaps the displayed model and refreshes the stat bars, price and Buy or Equip buttons. Buying
 * checks the cash, then records ownership and deducts the price. Equipping stores the weapon name
 * as the selected one. The button, image and equip arrays are matched to ShopWeapons by index.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WeaponSelection : MonoBehaviour {
	[SerializeField] private Text cashTxt;

	[SerializeField] private Image[] weaponBtnBGs;
	[SerializeField] private Image[] weaponBtnImgs;
	[SerializeField] private Image[] weaponsEquipImgs;

	/// <summary>
	/// Alpha given to the selected weapon's button background; every other background gets alpha 0.
	/// </summary>
	[Range(0f, 1f)]
	[SerializeField] private float weaponBtnBGOpacity;

	[SerializeField] private GameObject weaponsPresenter;

	[SerializeField] private Text weaponName;
	[SerializeField] private Image damageBar;
	[SerializeField] private Image ammoBar;
	[SerializeField] private Image magazineSizeBar;
	[SerializeField] private Image accuracyBar;
	[SerializeField] private Text weaponPriceTxt;
	[SerializeField] private Button buyWeaponBtn;
	[SerializeField] private Button equipBtn;

	[SerializeField] private string noCashHeading;
	[SerializeField] private string noCashMsg;

	private WeaponsInfo weaponsInfo;
	/// <summary>
	/// Starts null, so the first SelectWeapon in Start always runs unless the equipped weapon is
	/// itself null.
	/// </summary>
	private Weapon selectedWeapon;

	private void Start() {
		weaponsInfo = Resources.Load("Data/Weapons/WeaponsInfo") as WeaponsInfo;

		SetCashTxt(Prefs.Instance.CurrentCash.ToString());

		UpdateWeaponBtnImgs();
		SelectWeapon(weaponsInfo.SelectedWeapon);
	}

	#region UI Methods
	public void WeaponBtn_OnClick(Weapon weapon) {
		AudioManager.Instance.PlayBtnSound();

		SelectWeapon(weapon);
	}

	public void BuyWeaponBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();

		// Ownership is checked again here, so a weapon already owned is never charged twice.
		if(!Prefs.Instance.HasWeapon(selectedWeapon.weaponName))
			BuyWeapon(selectedWeapon);
	}

	public void EquipBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();

		if(Prefs.Instance.HasWeapon(selectedWeapon.weaponName))
		{
			Prefs.Instance.SelectedWeapon = selectedWeapon.weaponName;
			UpdateWeaponsEquipImgs();
			equipBtn.gameObject.SetActive(false);
		}
	}

	public void BackBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		LevelLoader.Instance.GoToLevelSelection();
	}
	#endregion

    #region Utility Methods
	public void SetCashTxt(string txt) {
		cashTxt.text = txt;
	}

	private void SelectWeapon(Weapon weapon) {
		// Reselecting the current weapon does nothing, so the model is not rebuilt on repeat
		// clicks.
		if(weapon == selectedWeapon)
			return;

		selectedWeapon = weapon;
		
		// ShopWeapons is indexed with the button index, so it needs at least as many entries as
		// weaponBtnBGs.
		for(int i=0; i<weaponBtnBGs.Length; i++)
		{
			if(weaponsInfo.ShopWeapons[i] == selectedWeapon)
			{
				Color bgClr = weaponBtnBGs[i].color;
				bgClr.a = weaponBtnBGOpacity;
				weaponBtnBGs[i].color = bgClr;
			}
			else
			{
				Color bgClr = weaponBtnBGs[i].color;
				bgClr.a = 0;
				weaponBtnBGs[i].color = bgClr;
			}
		}

		// Destroy takes effect at the end of the frame, so the old model and the new one share the
		// presenter until then.
		for(int i=0; i<weaponsPresenter.transform.childCount; i++)
		{
			Destroy(weaponsPresenter.transform.GetChild(i).gameObject);
		}

		Instantiate(selectedWeapon.weaponModel, weaponsPresenter.transform);

		SetWeaponInfo(weapon);
	}

	private void UpdateWeaponBtnImgs() {
		for(int i=0; i<weaponBtnImgs.Length; i++)
		{
			weaponBtnImgs[i].sprite = weaponsInfo.ShopWeapons[i].weaponImage;
		}
	}

	private void SetWeaponInfo(Weapon weapon) {
		weaponName.text = weapon.weaponName;
		
		// The best damage weapon is padded by 25% so it fills 80% of the bar; with a best damage
		// of 40 the scale is 50, and a weapon dealing 20 fills 0.4.
		float totalDamage = weaponsInfo.BestDamageWeapon.damage + (weaponsInfo.BestDamageWeapon.damage * 25f / 100f);
		float damageFillAmount = weapon.damage / totalDamage;
		
		damageBar.fillAmount = damageFillAmount;

		float totalAmmo = weaponsInfo.BestAmmoWeapon.ammo + (weaponsInfo.BestAmmoWeapon.ammo * 25 / 100);
		float ammoFillAmount = weapon.ammo / totalAmmo;
		ammoBar.fillAmount = ammoFillAmount;

		// No padding is added here, so the best magazine weapon fills the whole bar.
		float totalMagSize = weaponsInfo.BestMagazineWeapon.magazineSize + (weaponsInfo.BestMagazineWeapon.magazineSize * 0 / 100);
		float magFillAmount = weapon.magazineSize / totalMagSize;
		magazineSizeBar.fillAmount = magFillAmount;

		// Accuracy uses inverse inaccuracy, padded by 25%; with a best inaccuracy of 2 the scale
		// is 0.625, and a weapon with inaccuracy 4 gets 0.25 / 0.625 = 0.4, so lower inaccuracy
		// fills more.
		float bestInacc = 1f / weaponsInfo.BestAccuracyWeapon.inaccuracy + 1f / weaponsInfo.BestAccuracyWeapon.inaccuracy * 25f / 100f;
		float accuracyFillAmount = 1f / weapon.inaccuracy / bestInacc;
		accuracyBar.fillAmount = accuracyFillAmount;
		weaponPriceTxt.text = weapon.price.ToString();

		// The price panel, the text's parent, is hidden for free weapons and for weapons already
		// owned.
		if(weapon.price == 0 || Prefs.Instance.HasWeapon(selectedWeapon.weaponName)) {
			weaponPriceTxt.transform.parent.gameObject.SetActive(false);
		} else {
			weaponPriceTxt.transform.parent.gameObject.SetActive(true);
		}

		if(Prefs.Instance.HasWeapon(weapon.weaponName))
		{
			buyWeaponBtn.gameObject.SetActive(false);
			// An owned weapon offers Equip only when it is not the one already stored as selected.
			if(Prefs.Instance.SelectedWeapon == selectedWeapon.weaponName)
			{
				equipBtn.gameObject.SetActive(false);
			}
			else
			{
				equipBtn.gameObject.SetActive(true);
			}
		}
		else
		{
			buyWeaponBtn.gameObject.SetActive(true);
			equipBtn.gameObject.SetActive(false);
		}

		UpdateWeaponsEquipImgs();
	}

	private void BuyWeapon(Weapon weapon) {
		// Cash equal to the price is enough; 500 cash buys a 500 weapon and leaves 0.
		if(Prefs.Instance.CurrentCash >= weapon.price)
		{
			// Ownership is recorded before the cash is deducted, and the Buy button is then
			// swapped for Equip.
			Prefs.Instance.SetHasWeaponStatus(weapon.weaponName, true);

			Prefs.Instance.CurrentCash -= weapon.price;
			SetCashTxt(Prefs.Instance.CurrentCash.ToString());
			buyWeaponBtn.gameObject.SetActive(false);
			equipBtn.gameObject.SetActive(true);
		}
		else
		{
			// The popup has a single OK button; the empty label and null action leave the second
			// button unused.
			PopupManager.Instance.ShowPopup(noCashHeading, noCashMsg, "OK", string.Empty, () => {
				AudioManager.Instance.PlayBtnSound();
				PopupManager.Instance.HidePopup();
			}, null);
		}
	}

	private void UpdateWeaponsEquipImgs() {
		for(int i=0; i<weaponsEquipImgs.Length; i++)
		{
			// Compares against the WeaponsInfo selection rather than the stored name that
			// EquipBtn_OnClick writes.
			if(weaponsInfo.ShopWeapons[i] == weaponsInfo.SelectedWeapon)
			{
				weaponsEquipImgs[i].gameObject.SetActive(true);
			}
			else
			{
				weaponsEquipImgs[i].gameObject.SetActive(false);
			}
		}
	}
	#endregion
}
