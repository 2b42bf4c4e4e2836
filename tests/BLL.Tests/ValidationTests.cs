/*
 * Tests the landlord, contract and agreement checks directly, each built over the test's unit of
 * work or with no arguments.
 */
using BLL.Services.Validation;
using DAL.Entities;

namespace BLL.Tests;

public class ValidationTests : DbTest
{
    [Fact]
    public async Task Landlord_CanBeBlockedIfKnownAndDeletedOnlyWithoutFlats()
    {
        var (landlordId, _, _) = await Seed();
        var empty = new Landlord();
        await Uow.LandlordRepository.Create(empty);
        Uow.Commit();
        var validation = new LandlordValidationService(Uow);

        // A seeded landlord can be blocked, but owning a flat, cannot be deleted.
        Assert.True(await validation.CanBlockLandlord(landlordId));
        Assert.False(await validation.CanDeleteLandlord(landlordId));
        Assert.True(await validation.CanDeleteLandlord(empty.Id));
        // An unknown Id fails both checks.
        Assert.False(await validation.CanDeleteLandlord(999));
        Assert.False(await validation.CanBlockLandlord(999));
    }

    [Fact]
    public async Task ContractAndAgreementDates_AreChecked()
    {
        var contract = new ValidationContractService(Uow);
        var agreement = new ValidationAgreementService();
        var start = new DateTime(2026, 1, 1);
        var end = start.AddYears(1);

        Assert.True(await contract.ValidateContract(start, end));
        // A contract whose end comes before its start is rejected.
        Assert.False(await contract.ValidateContract(end, start));
        Assert.True(await agreement.ValidateAgreement(start, end, default));
        // An agreement may lack an end date but not a start date, and its dates may not be
        // reversed.
        Assert.True(await agreement.ValidateAgreement(start, null, default));
        Assert.False(await agreement.ValidateAgreement(null, end, default));
        Assert.False(await agreement.ValidateAgreement(end, start, default));
    }
}
