using System;
using UnityEngine;


//Responsible for checking if button is clicked 
public class ClickManager : MonoBehaviour 
{
	// Singleton instance
	private static ClickManager _instance;
	/// <summary>
	/// Single instance. Duplicates created later destroy themselves in Awake.
	/// </summary>
	public static ClickManager Instance{
		get{
			return _instance;
		}
	}
        
        
	//The check that the class will verify
	public enum OrderCheck
	{
        Button
	}

	//Reference on Behavoir that was pressed
	GameObject mObjectClicked;

	//Reference to the ray collider
	RaycastHit2D hit;

		
	//Creates the class singleton
	void Awake ()
	{ 
		if (_instance == null) {
			_instance = this;
		} else {
			GameObject.Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}
		
	//Every frame execute...
	void Update()
	{
		//Check if the mouse was pressed
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) 
		{
				//Create the ray to collide elements
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

				//Check if the ray collides with a Button
				CheckHit ( ray );

                // Every collider on the Button layer needs an IInteragable, or the call hits a
                // null reference.
                if( hit ){
                        //Change id to define the pressed object
                        mObjectClicked = hit.collider.gameObject;
                        //Action performed by the Behavior
                        mObjectClicked.GetComponent<IInteragable>().BtPressed();
                }  
    	}		
				
		if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			CheckHit ( ray );
			
			if(hit)
			{
				// Runs every frame while held. The mPressed guards make the repeats no-ops.
				if ( hit.collider.gameObject == mObjectClicked ) 
				{
					//clicked
					mObjectClicked.GetComponent<IInteragable>().BtPressing();	
				}
				else if (mObjectClicked != null) 
				{
					//out of box collider, but clicking
					mObjectClicked.GetComponent<IInteragable>().BtOutArea();
				}
			}
			else if (mObjectClicked != null) 
			{
				//don't hit anything, but clicking
				mObjectClicked.GetComponent<IInteragable>().BtOutArea();
			}
		}
				
		//Check the mouse release
		if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) ) {

			//Create the ray to collide elements
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				CheckHit ( ray );
		
				//Hit was detected
				if( hit )
				{
					//Checks if the hit has the same id of the collider that was pressed
					if( hit.collider.gameObject == mObjectClicked ){
							//Call release action on hud element that was pressed
							mObjectClicked.GetComponent<IInteragable>().BtReleased();
					}
				}
				// Cleared on any release, so a release away from the button fires nothing and the
				// next press starts fresh.
				mObjectClicked = null;
		}
	}	

	//Method called to verify if a Hit was done in specific layers
	public void CheckHit(Ray ray)
	{
		//Check if an Object was clicked
		hit = Physics2D.Raycast (new Vector2 (ray.origin.x, ray.origin.y), new Vector2 (ray.direction.x, ray.direction.y), Mathf.Infinity, LayerMask.GetMask (new string[]{ OrderCheck.Button.ToString () }));
	}

}
