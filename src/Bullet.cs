/*
 * Unity component that wraps a BulletModel along with an id and the ids of its creator and target.
 * updateBullet advances the model and then has the model's renderer update this object's
 * transform. The bullet counts as alive while a model is set.
 */
using model;
using UnityEngine;

public class Bullet: MonoBehaviour
{
    private BulletModel bullet;

    private int bID;
    public int creatHeroID;
    public int targetHeroID;
    public int targetEntityID;
    public Bullet()
    {
    }
    public void setBulletModel(BulletModel model)
    {
        this.bullet=model;
    }
    public BulletModel getBulletModel()
    {
        return bullet;
    }
    public int getID()
    {
		return bID;
    }
    public void setID(int bID)
    {
		this.bID=bID;
    }
    void Start()
    {
    }
    public bool isAlive()
    {
        return this.bullet != null;
    }
    public void updateBullet()
    {
        if (this.bullet != null)
        {
            bullet.update();
        }
        if (this.bullet != null && bullet.getRenderer() !=null )
        {
            this.bullet.getRenderer().update(this.transform);
        }
    }
}
