/*
 * Shows a picture of a newly gained vehicle. It picks the texture by the item's VehicleType, and
 * Continue hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class NewVehiclePanelController : BaseMonoBehaviour
{
    [SerializeField]
    private List<Texture> vehicleTextures;

    [SerializeField]
    private RawImage vehicleImage;

    [SerializeField]
    private Button continueButton;

    public override void Init ()
    {
        base.Init ();

        continueButton.onClick.AddListener (() => {
            Hide ();
        });
    }

    public void Show (Item vehicleItem)
    {
        base.Show ();

        // The id must match a VehicleType name exactly. The numeric value of that enum member is
        // the list index, so a member with value 2 picks the third texture.
        var vehicleTypeIndex = (int)Enum.Parse (typeof(VehicleType), vehicleItem.id);
        vehicleImage.texture = vehicleTextures [vehicleTypeIndex];
    }
}
