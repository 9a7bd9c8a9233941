/*
 * While the left mouse button is held, each frame sends the attached 2D navigation agent toward
 * the cursor's world position.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	//移动角色
	void Update()
	{
		//如果按下鼠标左键，则角色寻路移动到鼠标当前位置
        if(Input.GetMouseButton(0))
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GetComponent<NavMeshAgent2D>().destination = (Vector2)mousePos;
        }

        print(GetComponent<NavMeshAgent2D>().velocity.magnitude);
	
		
	}
}
