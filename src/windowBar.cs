/*
 * Lets a window be dragged by its bar and keeps it inside the monitor area; the bar's grandparent
 * is the window. A press on the bar brings its app to the foreground and, if the window is
 * draggable, records the offset from the mouse. While the button is held, Update moves the window
 * with the mouse and pushes it back inside the borders, which are read from monitor corner markers
 * on the first frame.
 */
using UnityEngine;

[System.Serializable]
public class windowBar : MonoBehaviour {
	private Vector3 startPosition;
	private Vector3 startPositionDiff;
	private bool clickInit;

	public bool isDraggable;
	private bool _start;
	private float topBorder;
	private float bottomBorder;
	private float leftBorder;
	private float rightBorder;
	private GameObject topLeftRef;
	private GameObject bottomRightRef;
	private float topDiff;
	private float bottomDiff;
	private float leftDiff;
	private float rightDiff;

	public windowBar () {
		isDraggable = true;
	}

	/// <summary>
	/// Borders come from the world positions of monitorTopLeft and monitorBottonRight. The diff
	/// fields store each corner marker's offset from the window position, and the clamping in
	/// Update treats these offsets as fixed.
	/// </summary>
	public void ownStart () {
		GameObject topLeft = main.getObject("monitorTopLeft");
		GameObject bottomRight = main.getObject("monitorBottonRight");
		topBorder = topLeft.transform.position.y;
		bottomBorder = bottomRight.transform.position.y;
		leftBorder = topLeft.transform.position.x;
		rightBorder = bottomRight.transform.position.x;
		_start = true;

		// Windows without a maxTopLeft child get no corner refs, so Update skips clamping for them
		// while dragging.
		if(!transform.parent.parent.Find("maxTopLeft"))return;
		topLeftRef = transform.parent.parent.Find("maxTopLeft").gameObject;
		bottomRightRef = transform.parent.parent.Find("maxBottomRight").gameObject;
		topDiff = topLeftRef.transform.position.y - transform.parent.parent.position.y;
		bottomDiff = bottomRightRef.transform.position.y - transform.parent.parent.position.y;
		leftDiff = topLeftRef.transform.position.x - transform.parent.parent.position.x;
		rightDiff = bottomRightRef.transform.position.x - transform.parent.parent.position.x;
	}

	public void Update () {
		// ownStart runs on the first Update only, because it sets _start to true.
		if(!_start)ownStart();

		// The button is polled here rather than through hover, so the drag continues after the
		// cursor leaves the bar, until the button is released.
		if(Input.GetMouseButton(0) && clickInit){
			Vector3 mtarget = main.@object.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			mtarget += startPositionDiff;
			Vector3 newPos = transform.parent.transform.parent.transform.position;
			newPos.x = mtarget.x ;
			transform.parent.transform.parent.transform.position = newPos;
			newPos = transform.parent.transform.parent.transform.position;
			newPos.y = mtarget.y ;
			transform.parent.transform.parent.transform.position = newPos;
			if(topLeftRef == null || bottomRightRef == null)return;
			Vector3 clampPos;
			// Each edge pulls the window back so its marker sits on the border. For example, with
			// topBorder 5 and topDiff 2, a window dragged to y 4 puts the marker at 6, so y
			// becomes 5 - 2 = 3.
			if(topBorder < topLeftRef.transform.position.y){
				clampPos = transform.parent.parent.position;
				clampPos.y = topBorder - topDiff;
				transform.parent.parent.position = clampPos;
			}
			if(bottomBorder > bottomRightRef.transform.position.y){
				clampPos = transform.parent.parent.position;
				clampPos.y = bottomBorder - bottomDiff;
				transform.parent.parent.position = clampPos;
			}
			if(leftBorder > topLeftRef.transform.position.x){
				clampPos = transform.parent.parent.position;
				clampPos.x = leftBorder - leftDiff;
				transform.parent.parent.position = clampPos;
			}
			if(rightBorder < bottomRightRef.transform.position.x){
				clampPos = transform.parent.parent.position;
				clampPos.x = rightBorder - rightDiff;
				transform.parent.parent.position = clampPos;
			}
		}

		if(Input.GetMouseButtonUp(0) && clickInit){
			clickInit = false;
		}
	}

	public void setMain(){
		GameObject game = main.getObject("Game");
		for(int i=0; i<game.transform.childCount; i++)
		{
			GameObject child = game.transform.GetChild(i).gameObject;
		    if(child.CompareTag("appContainer"))
		    {
		    	Vector3 localPos = child.transform.localPosition;
		    	localPos.z = -30;
		    	child.transform.localPosition = localPos;
		    }
		}
	}

	public void OnMouseOver(){
		if(Input.GetMouseButtonDown(0) && !clickInit){
			// The foreground switch happens even for windows that are not draggable; only the drag
			// setup is skipped for them.
			main.winManager.setForeground((transform.parent.parent.gameObject.GetComponent(typeof(AppController)) as AppController).type);
			if(!isDraggable)return;
			startPosition = Input.mousePosition;
			Vector3 mouseAbsolutePos = main.@object.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			startPositionDiff = transform.parent.transform.parent.transform.position - mouseAbsolutePos;
			clickInit = true;
		}
	}
}
