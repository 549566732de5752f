using UnityEngine;

public class LineTracer : MonoBehaviour
{
    public EachLinePoint _ePointScr;     //  마지막으로 충돌한 포인트 정보. 다이렉션제어에 사용한다.
    private ECompass _eDirection;

    //---------------------------------------------------//  주기적으로 방향을 체크해서 바라보는 방향을 정한다.
    public ECompass Check_Direction()
    {
        //---------------------------------------------------//  구간1. 북쪽구간
        if (transform.localEulerAngles.y > 315 || transform.localEulerAngles.y <= 45)
        {
            _eDirection = ECompass.NORTH;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        //---------------------------------------------------//  구간2. 동쪽구간
        else if (transform.localEulerAngles.y > 45 && transform.localEulerAngles.y <= 135)
        {
            _eDirection = ECompass.EAST;
            transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        //---------------------------------------------------//  구간3. 남쪽구간
        else if (transform.localEulerAngles.y > 135 && transform.localEulerAngles.y <= 225)
        {
            _eDirection = ECompass.SOUTH;
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        //---------------------------------------------------//  구간4. 서쪽구간
        else if (transform.localEulerAngles.y > -225 && transform.localEulerAngles.y <= 315)
        {
            _eDirection = ECompass.WEST;
            // -90 is read back as 270 on the next check, which still falls in this west range.
            transform.localEulerAngles = new Vector3(0, -90, 0);
        }
        //---------------------------------------------------//  나머지의 경우는, 그냥 북쪽으로 간주한다.
        else { 
            _eDirection = ECompass.NORTH;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        //---------------------------------------------------//  라인추적기의 좌표를, 이벤트포인트의 좌표로 맞춰준다.
        transform.position = _ePointScr.gameObject.transform.position;
        return _eDirection;
    }

    void OnTriggerEnter(Collider other)
    {
        // Only a trigger with an EachLinePoint replaces the stored point; any other keeps it.
        EachLinePoint ePoint = other.gameObject.GetComponent<EachLinePoint>();
        if (ePoint != null)
            _ePointScr = ePoint;
    }
}
