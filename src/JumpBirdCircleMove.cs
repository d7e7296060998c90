/*
 * Moves an object back and forth along its local x and y axes at the same time, each axis on its
 * own triangle wave around the position it had in Start. SetCircleMove sets the speeds and
 * amplitudes and switches the motion on or off, and Update advances it every frame while it is on.
 */
using UnityEngine;


public class JumpBirdCircleMove : MonoBehaviour
{
    bool isMove = false;

    Vector3 mVectorX = new Vector3(0, 0, 0);
    Vector3 mVectorY = new Vector3(0, 0, 0);

    /// <summary>
    /// Per-axis clocks that run between -speed and +speed; the matching Up flags record which way
    /// each clock is counting.
    /// </summary>
    float mTimeX = 0;
    bool mIsUpX = true;
    float mTimeY = 0;
    bool mIsUpY = true;

    float mCircleXValue;
    float mPositionX;
    float mSpeedX;

    float mCircleYValue;
    float mPositionY;
    float mSpeedY;

    void Start()
    {
        // The base point of both oscillations is read once here, so the motion is centred on the
        // starting position.
        mPositionX = transform.localPosition.x;
        mPositionY = transform.localPosition.y;
    }

    void Update()
    {
        if (isMove == true)
        {
            Move();
        }
    }

    /// <summary>
    /// 设置圆周运动
    /// </summary>
    public void SetCircleMove(bool move, float xSpeed, float ySpeed, float xValue, float yValue)
    {
        isMove = move;
        mSpeedX = xSpeed;
        mSpeedY = ySpeed;
        mCircleXValue = xValue;
        mCircleYValue = yValue;
    }

    /// <summary>
    /// 圆周运动
    /// </summary>
    void Move()
    {
        // The offset is amplitude × time / speed. With speed 2 and amplitude 1, x climbs to base+1
        // in 2 s, falls to base−1 over 4 s and repeats, a period of four times the speed. A speed
        // of 0 only flips the flag each frame, so it never divides by zero.
        if (mIsUpX == true)
        {
            if (mTimeX < mSpeedX)
            {
                mTimeX += Time.deltaTime;
                // The clock can pass the speed by up to one frame's deltaTime, so the offset may
                // slightly exceed the amplitude before the direction flips.
                mVectorX.x = mPositionX + mCircleXValue * (mTimeX / mSpeedX);
                mVectorX.y = this.transform.localPosition.y;
                mVectorX.z = this.transform.localPosition.z;
                this.transform.localPosition = mVectorX;
            }
            else
            {
                mIsUpX = false;
            }
        }
        else
        {
            if (mTimeX > -mSpeedX)
            {
                mTimeX -= Time.deltaTime;
                mVectorX.x = mPositionX + mCircleXValue * (mTimeX / mSpeedX);
                mVectorX.y = this.transform.localPosition.y;
                mVectorX.z = this.transform.localPosition.z;
                this.transform.localPosition = mVectorX;
            }
            else
            {
                mIsUpX = true;
            }
        }

        if (mIsUpY == true)
        {
            if (mTimeY < mSpeedY)
            {
                mTimeY += Time.deltaTime;
                // Each axis write keeps the other current coordinates, so the x and y updates of
                // one frame add together.
                mVectorY.x = this.transform.localPosition.x;
                mVectorY.y = mPositionY + mCircleYValue * (mTimeY / mSpeedY);
                mVectorY.z = this.transform.localPosition.z;
                this.transform.localPosition = mVectorY;
            }
            else
            {
                mIsUpY = false;
            }
        }
        else
        {
            if (mTimeY > -mSpeedY)
            {
                mTimeY -= Time.deltaTime;
                mVectorY.x = this.transform.localPosition.x;
                mVectorY.y = mPositionY + mCircleYValue * (mTimeY / mSpeedY);
                mVectorY.z = this.transform.localPosition.z;
                this.transform.localPosition = mVectorY;
            }
            else
            {
                mIsUpY = true;
            }
        }
    }
}
