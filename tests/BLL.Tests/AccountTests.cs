/*
 * Tests tenant and user accounts through the services: emails are stored lower-cased, passwords
 * are salted and hashed, and later updates keep the hash.
 */
using BLL.DTO.Tenant;
using BLL.DTO.Users;
using Common.Enums;
using Common.Security;
using DAL.Entities;

namespace BLL.Tests;

public class AccountTests : DbTest
{
    [Fact]
    public async Task Tenants_RegisterWithSaltedHashAndAreUpdatedBlockedAndDeleted()
    {
        await Tenants.Create(new TenantCreateDTO { Email = "Ann@Mail.com", PasswordHash = "secret" });
        await Tenants.Create(new TenantCreateDTO { Email = "Bob@Mail.com", PasswordHash = "secret" });
        var tenants = (await Tenants.GetAll()).ToList();
        var ann = tenants.Single(x => x.Email == "ann@mail.com");

        // The stored hash is the plain password hashed with the tenant's own stored salt.
        Assert.Equal(PasswordHash.CreatePasswordHash("secret", ann.Salt!), ann.PasswordHash);
        // Both tenants use "secret", so the differing hashes show that each gets its own salt.
        Assert.NotEqual(tenants[0].PasswordHash, tenants[1].PasswordHash);

        await Tenants.Update(new TenantUpdateDTO { Id = ann.Id, Email = "Anna@Mail.com" });
        await Tenants.Block(ann.Id, true);
        var blocked = await Tenants.GetById(ann.Id);
        Assert.Equal(("anna@mail.com", UserStatus.Banned), (blocked!.Email, blocked.Status));
        await Tenants.Block(ann.Id, false);
        var unblocked = await Tenants.GetById(ann.Id);
        // Unblocking restores Active, and neither Update nor Block has changed the password hash.
        Assert.Equal((UserStatus.Active, ann.PasswordHash), (unblocked!.Status, unblocked.PasswordHash));

        await Tenants.Delete(ann.Id);

        // The deleted tenant reads back as null and only Bob is left.
        Assert.Null(await Tenants.GetById(ann.Id));
        Assert.Single(await Tenants.GetAll());
    }

    [Fact]
    public async Task UserUpdate_HashesNewPasswordWithStoredSalt()
    {
        var user = new User { Email = "admin@mail.com", PasswordHash = "old", Salt = "salt" };
        await Uow.UserRepository.Create(user);
        Uow.Commit();

        await Users.Update(new UserUpdateDTO { Id = user.Id, Email = "Boss@Mail.com", Password = "new" });
        // This update gives no Password, so the hash made from "new" must survive it.
        await Users.Update(new UserUpdateDTO { Id = user.Id, Email = "Boss@Mail.com" });

        var updated = await Users.GetById(user.Id);
        Assert.Equal(("boss@mail.com", PasswordHash.CreatePasswordHash("new", "salt")), (updated!.Email, updated.PasswordHash));
    }
}
